using Xunit;

namespace Tests
{
    public class LaunchTests
    {
        [Fact]
        public void FirstStartShowsServerSetupAndSignInLeadsToTabs()
        {
            using (var app = new TestApp())
            {
                Assert.Contains("textViewUrl EditText", app.Expect("screen: ViewControllerUrl"));
                app.SignIn();
                app.ExpectServer("login: admin");
            }
        }
    }
}
