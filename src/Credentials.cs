/*
 * Holds a username and password that other code can read but not change, and Clone returns a new
 * object with the same two values.
 */
namespace talvevik.jalratix.mobile.android
{
    public class Credentials
    {
        public string Username { get; private set; }

        public string Password { get; private set; } 

        public Credentials(string username, string password)
        {
            this.Username = username;
            this.Password = password;
        }

        public Credentials Clone()
        {
            return new Credentials(this.Username, this.Password);
        }
    }
}
