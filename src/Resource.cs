/*
 * Maps symbolic names to integer resource IDs for an Android app, sorted into nested classes by
 * kind: attributes, colors, dimensions, drawables, view IDs, integers, layouts, strings, styles,
 * XML files and styleable attribute sets. Almost every field is a const int, so a reader gets the
 * literal value compiled into its own code and touches no runtime state. Each class has a static
 * constructor that calls Android.Runtime.ResourceIdManager.UpdateIdValues. Only the members that
 * are not constants (Resource.UpdateIdValues and the Styleable arrays) make such a constructor
 * run. Styleable pairs each int array with index constants that pick positions in it.
 */
namespace talvevik.jalratix.mobile.android {
	
	
	/// <summary>
	/// GeneratedCodeAttribute records the tool name it is given here, and analyzers and editors use
	/// that mark to treat the class as generated. The outer class holds no constants of its own. It
	/// only groups the nested kind classes, so callers always write a two-part name such as
	/// Resource.Layout.Main or Resource.Id.webView. The nested classes named String and Attribute
	/// hide System.String and System.Attribute for unqualified use anywhere inside Resource, so
	/// code placed here that means the system types must qualify them.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		/// <summary>
		/// Runs once per application domain, just before the first call to Resource.UpdateIdValues,
		/// which is the outer class's only static member besides the nested types. Referring to a
		/// nested class such as Resource.Id does not run this constructor, because each nested type
		/// is initialized on its own. If the called manager reaches back into Resource on the same
		/// thread while this constructor is still running, the runtime lets that call through
		/// rather than blocking on the type's initialization.
		/// </summary>
		static Resource() {
			// The global:: qualifier starts name lookup at the root namespace. The call therefore
			// cannot be captured by a nested class or an enclosing namespace segment with a
			// matching name. The lowercase android in this file's namespace is already a different
			// name from Android, because C# names are case-sensitive.
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		/// <summary>
		/// Has an empty body, so a call changes no value in this class. Because it is the outer
		/// class's only callable static member, the first call runs the static constructor above,
		/// and with it the ResourceIdManager call. Later calls do nothing at all.
		/// </summary>
		public static void UpdateIdValues() {
		}
		
		/// <summary>
		/// Holds attribute IDs. Several of them reappear as elements of the Styleable arrays
		/// further down, and the two places must carry the same numbers. For example,
		/// Styleable.CustomBadgeView holds 2130771995 through 2130772005, the same values as the
		/// badge fields here.
		/// </summary>
		public class Attribute {
			
			/// <summary>
			/// The 38 values cover every integer from 2130771968 to 2130772005, with none missing
			/// and none repeated. The fields are listed by name, not by value. So the first field,
			/// alpha, is 2130771983, while imageAspectRatioAdjust (2130771968) is the smallest and
			/// badgeTarget (2130772005) the largest.
			/// </summary>
			public const int alpha = 2130771983;
			/// <summary>
			/// The eleven badge fields, from badgeBackgroundColor to badgeWithBorder, are exactly
			/// the eleven elements of Styleable.CustomBadgeView. That array orders them by value,
			/// with badgeTextColor (2130771995) first and badgeTarget (2130772005) last, not by the
			/// name order used here.
			/// </summary>
			public const int badgeBackgroundColor = 2130771996;
			public const int badgeBackgroundWithShining = 2130771999;
			public const int badgeBorderColor = 2130771998;
			public const int badgeMargin = 2130772002;
			public const int badgeMargin_horizontal = 2130772003;
			public const int badgeMargin_vertical = 2130772004;
			public const int badgePosition = 2130772001;
			public const int badgeScaleFactor = 2130772000;
			public const int badgeTarget = 2130772005;
			public const int badgeTextColor = 2130771995;
			public const int badgeWithBorder = 2130771997;
			/// <summary>
			/// buttonSize (2130771971), colorScheme (2130771972) and scopeUris (2130771973) are the
			/// three elements of Styleable.SignInButton. circleCrop and the two imageAspectRatio
			/// fields (2130771968 to 2130771970) are the three elements of
			/// Styleable.LoadingImageView.
			/// </summary>
			public const int buttonSize = 2130771971;
			public const int circleCrop = 2130771970;
			public const int colorScheme = 2130771972;
			public const int coordinatorLayoutStyle = 2130771974;
			/// <summary>
			/// font, fontStyle, fontWeight, fontVariationSettings and ttcIndex (2130771990 to
			/// 2130771994) fill positions 5 to 9 of Styleable.FontFamilyFont, after five smaller
			/// IDs. The six fontProvider fields below (2130771984 to 2130771989) make up the whole
			/// of Styleable.FontFamily.
			/// </summary>
			public const int font = 2130771991;
			public const int fontProviderAuthority = 2130771984;
			public const int fontProviderCerts = 2130771987;
			public const int fontProviderFetchStrategy = 2130771988;
			public const int fontProviderFetchTimeout = 2130771989;
			public const int fontProviderPackage = 2130771985;
			public const int fontProviderQuery = 2130771986;
			public const int fontStyle = 2130771990;
			public const int fontVariationSettings = 2130771993;
			public const int fontWeight = 2130771992;
			public const int imageAspectRatio = 2130771969;
			public const int imageAspectRatioAdjust = 2130771968;
			/// <summary>
			/// keylines (2130771975) and statusBarBackground (2130771976) form
			/// Styleable.CoordinatorLayout. The six layout_ fields (2130771977 to 2130771982) fill
			/// positions 1 to 6 of Styleable.CoordinatorLayout_Layout, in value order rather than
			/// name order.
			/// </summary>
			public const int keylines = 2130771975;
			public const int layout_anchor = 2130771978;
			public const int layout_anchorGravity = 2130771980;
			public const int layout_behavior = 2130771977;
			public const int layout_dodgeInsetEdges = 2130771982;
			public const int layout_insetEdge = 2130771981;
			public const int layout_keyline = 2130771979;
			public const int scopeUris = 2130771973;
			public const int statusBarBackground = 2130771976;
			public const int ttcIndex = 2130771994;
			
			/// <summary>
			/// Reading a constant such as Attribute.alpha does not run this, because C# compiles a
			/// const read into its literal value. The class holds only constants and a private
			/// constructor, so this runs only when the type is initialized by some other means,
			/// such as reflection.
			/// </summary>
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private, and never called inside the class, so no code outside can create an
			/// instance. The class serves only as a named container for its constants.
			/// </summary>
			private Attribute() {
			}
		}
		
		/// <summary>
		/// Holds color resource IDs. The names mix all capitals (GREEN, RED), a leading capital
		/// (Orange, White) and lower case. C# names are case-sensitive, so callers must match the
		/// exact spelling, and a near miss such as Color.Green does not compile.
		/// </summary>
		public class Color {
			
			/// <summary>
			/// The 26 values cover 2131165184 to 2131165209 with no gap and no repeat. Each one
			/// identifies a color resource and is not a color value itself. Passing Color.RED
			/// (2131165202) where a packed color integer is expected compiles, since both are int,
			/// but gives an unrelated color.
			/// </summary>
			public const int GREEN = 2131165203;
			public const int Orange = 2131165204;
			public const int RED = 2131165202;
			public const int White = 2131165205;
			public const int cellback = 2131165201;
			/// <summary>
			/// The same name also exists in Drawable with another value: 2131165207 here and
			/// 2130837531 there. The enclosing class, not the name, decides which resource a caller
			/// gets.
			/// </summary>
			public const int common_google_signin_btn_text_dark = 2131165207;
			public const int common_google_signin_btn_text_dark_default = 2131165184;
			public const int common_google_signin_btn_text_dark_disabled = 2131165185;
			public const int common_google_signin_btn_text_dark_focused = 2131165186;
			public const int common_google_signin_btn_text_dark_pressed = 2131165187;
			public const int common_google_signin_btn_text_light = 2131165208;
			public const int common_google_signin_btn_text_light_default = 2131165188;
			public const int common_google_signin_btn_text_light_disabled = 2131165189;
			public const int common_google_signin_btn_text_light_focused = 2131165190;
			public const int common_google_signin_btn_text_light_pressed = 2131165191;
			public const int common_google_signin_btn_tint = 2131165209;
			public const int highlight = 2131165206;
			public const int mastet_color_talvevik = 2131165199;
			public const int notification_action_color_filter = 2131165195;
			public const int notification_icon_bg_color = 2131165196;
			public const int notification_material_background_media_default_color = 2131165192;
			public const int primary_text_default_material_dark = 2131165193;
			public const int ripple_material_light = 2131165197;
			public const int secondary_text_default_material_dark = 2131165194;
			public const int secondary_text_default_material_light = 2131165198;
			public const int table_border = 2131165200;
			
			/// <summary>
			/// Follows the same pattern as every nested class: the constants above are inlined
			/// where they are read, so this constructor runs only if Color is initialized some
			/// other way.
			/// </summary>
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private, so Color serves only as a container of constants and is never instantiated
			/// from outside.
			/// </summary>
			private Color() {
			}
		}
		
		/// <summary>
		/// Holds dimension resource IDs. Each value identifies a dimen resource and is not a size
		/// in pixels. It must be resolved at run time, for example through the Resources object,
		/// before it is used in any layout arithmetic.
		/// </summary>
		public class Dimension {
			
			/// <summary>
			/// The 58 values span 2131296256 to 2131296313, each used once. Declaration follows
			/// names, so the first field listed is not the smallest: subtitle_corner_radius
			/// (2131296256) is.
			/// </summary>
			public const int actionbar_element_marginleft_image = 2131296303;
			public const int actionbar_element_marginleft_small = 2131296300;
			public const int actionbar_element_marginright_image = 2131296302;
			public const int actionbar_element_marginright_small = 2131296301;
			public const int actionbar_element_width_seperator = 2131296299;
			public const int actionbar_element_width_small = 2131296298;
			public const int actionbar_height = 2131296297;
			public const int appwidget_image_min_height = 2131296308;
			public const int appwidget_image_min_width = 2131296307;
			public const int appwidget_margin = 2131296304;
			public const int appwidget_min_height = 2131296306;
			public const int appwidget_min_width = 2131296305;
			public const int appwidgettext_margin_bottom = 2131296310;
			public const int appwidgettext_margin_left = 2131296309;
			public const int appwidgettext_min_height = 2131296312;
			public const int appwidgettext_min_width = 2131296311;
			public const int appwidgettext_size = 2131296313;
			public const int button_LoginUrl_Height = 2131296289;
			public const int button_LoginUrl_With = 2131296287;
			/// <summary>
			/// Numbers inside names such as 96x96, 65x65, 42 or 120 are part of the identifier
			/// only. The constant is a resource ID, and the real size comes from resolving the
			/// resource.
			/// </summary>
			public const int button_Settings_96x96 = 2131296282;
			public const int button_Tableauicon_65x65 = 2131296286;
			public const int compat_button_inset_horizontal_material = 2131296264;
			public const int compat_button_inset_vertical_material = 2131296265;
			public const int compat_button_padding_horizontal_material = 2131296266;
			public const int compat_button_padding_vertical_material = 2131296267;
			public const int compat_control_corner_material = 2131296268;
			public const int compat_notification_large_icon_max_height = 2131296269;
			public const int compat_notification_large_icon_max_width = 2131296270;
			public const int element_buttontextview_Settings_96x96_Landscape = 2131296285;
			public const int element_buttontextview_Settings_96x96_Portrait = 2131296284;
			public const int icon_16x16 = 2131296292;
			public const int icon_48x48 = 2131296291;
			public const int icon_status_25x25 = 2131296290;
			public const int icon_tableaugroups_32x32 = 2131296293;
			public const int notification_action_icon_size = 2131296271;
			public const int notification_action_text_size = 2131296272;
			public const int notification_big_circle_margin = 2131296273;
			public const int notification_content_margin_start = 2131296261;
			public const int notification_large_icon_height = 2131296274;
			public const int notification_large_icon_width = 2131296275;
			public const int notification_main_column_padding_top = 2131296262;
			public const int notification_media_narrow_margin = 2131296263;
			public const int notification_right_icon_size = 2131296276;
			public const int notification_right_side_padding_top = 2131296260;
			public const int notification_small_icon_background_padding = 2131296277;
			public const int notification_small_icon_size_as_large = 2131296278;
			public const int notification_subtext_size = 2131296279;
			public const int notification_top_pad = 2131296280;
			public const int notification_top_pad_large_text = 2131296281;
			public const int subtitle_corner_radius = 2131296256;
			public const int subtitle_outline_width = 2131296257;
			public const int subtitle_shadow_offset = 2131296258;
			public const int subtitle_shadow_radius = 2131296259;
			public const int tablerow_height_42 = 2131296294;
			public const int tablerow_height_58 = 2131296295;
			public const int tabwidget_height_120 = 2131296296;
			public const int textedit_Url_With = 2131296288;
			public const int textview_Settings_96x96 = 2131296283;
			
			/// <summary>
			/// Runs only when Dimension is initialized by something other than a const read, since
			/// every member above is a compile-time constant.
			/// </summary>
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		/// <summary>
		/// Holds drawable resource IDs, ranging from 2130837504 (actionbarlayout) to 2130837609
		/// (trashbutton).
		/// </summary>
		public class Drawable {
			
			public const int actionbarlayout = 2130837504;
			/// <summary>
			/// Capitalization varies between similar names (AppQuickButton, bgBlack,
			/// Click_Selector, noValue). Each must be used exactly as written, because changing its
			/// case in a caller names a different identifier, which either fails to compile or,
			/// where a case variant exists, picks another resource.
			/// </summary>
			public const int AppQuickButton = 2130837505;
			public const int bgBlack = 2130837506;
			public const int bt_100_loginout = 2130837507;
			public const int bt_100_logout = 2130837508;
			public const int bt_100_macro = 2130837509;
			public const int bt_100_messages = 2130837510;
			public const int bt_100_messagesEdit = 2130837511;
			public const int bt_100_monitoring = 2130837512;
			public const int bt_100_monitoringEdit = 2130837513;
			public const int bt_100_quick = 2130837514;
			public const int bt_100_status = 2130837515;
			public const int bt_100_timer = 2130837516;
			public const int circle = 2130837517;
			public const int circleholo = 2130837518;
			public const int circleselector = 2130837519;
			public const int Click_Selector = 2130837520;
			public const int common_full_open_on_phone = 2130837521;
			public const int common_google_signin_btn_icon_dark = 2130837522;
			public const int common_google_signin_btn_icon_dark_focused = 2130837523;
			public const int common_google_signin_btn_icon_dark_normal = 2130837524;
			public const int common_google_signin_btn_icon_dark_normal_background = 2130837525;
			public const int common_google_signin_btn_icon_disabled = 2130837526;
			public const int common_google_signin_btn_icon_light = 2130837527;
			public const int common_google_signin_btn_icon_light_focused = 2130837528;
			public const int common_google_signin_btn_icon_light_normal = 2130837529;
			public const int common_google_signin_btn_icon_light_normal_background = 2130837530;
			public const int common_google_signin_btn_text_dark = 2130837531;
			public const int common_google_signin_btn_text_dark_focused = 2130837532;
			public const int common_google_signin_btn_text_dark_normal = 2130837533;
			public const int common_google_signin_btn_text_dark_normal_background = 2130837534;
			public const int common_google_signin_btn_text_disabled = 2130837535;
			public const int common_google_signin_btn_text_light = 2130837536;
			public const int common_google_signin_btn_text_light_focused = 2130837537;
			public const int common_google_signin_btn_text_light_normal = 2130837538;
			public const int common_google_signin_btn_text_light_normal_background = 2130837539;
			public const int frame = 2130837540;
			public const int googleg_disabled_color_18 = 2130837541;
			public const int googleg_standard_color_18 = 2130837542;
			public const int ic_action_accept_y = 2130837543;
			public const int ic_action_discard = 2130837544;
			public const int ic_action_next_item = 2130837545;
			public const int ic_action_previous_item = 2130837546;
			public const int ic_action_read = 2130837547;
			public const int ic_action_save = 2130837548;
			public const int ic_action_web_site = 2130837549;
			public const int icon_JALRATIX = 2130837550;
			public const int icon_Notification = 2130837551;
			public const int layout_border = 2130837552;
			public const int talvevikStatusNo = 2130837553;
			public const int talvevikStatusYes = 2130837554;
			public const int listicon_tableau = 2130837555;
			public const int listicon_tableauGroup = 2130837556;
			public const int listicon_tableauQuick = 2130837557;
			public const int message = 2130837558;
			public const int monitoring = 2130837559;
			public const int notification_action_background = 2130837560;
			public const int notification_bg = 2130837561;
			public const int notification_bg_low = 2130837562;
			public const int notification_bg_low_normal = 2130837563;
			public const int notification_bg_low_pressed = 2130837564;
			public const int notification_bg_normal = 2130837565;
			public const int notification_bg_normal_pressed = 2130837566;
			public const int notification_icon_background = 2130837567;
			/// <summary>
			/// These two values, 2130837589 and 2130837590, sit numerically after toggleOn
			/// (2130837588) although they are declared mid-list. Where a const is declared has no
			/// effect on its value, so fields can be reordered without changing any ID.
			/// </summary>
			public const int notification_template_icon_bg = 2130837589;
			public const int notification_template_icon_low_bg = 2130837590;
			public const int notification_tile_bg = 2130837568;
			public const int notify_panel_notification_icon_bg = 2130837569;
			public const int noValue = 2130837570;
			public const int popupviewbackground = 2130837571;
			public const int push = 2130837572;
			public const int selector_tabwidget = 2130837573;
			/// <summary>
			/// On and off pairs such as soundOff and soundOn, or toggleOff and toggleOn, are
			/// separate drawables with adjacent values (2130837574 and 2130837575; 2130837587 and
			/// 2130837588). Nothing here links the two halves of a pair, so a caller that shows one
			/// by state must choose the field itself.
			/// </summary>
			public const int soundOff = 2130837574;
			public const int soundOn = 2130837575;
			public const int tab_stripe = 2130837576;
			public const int tabBarAdmin = 2130837577;
			public const int tabBarExplorer = 2130837578;
			public const int tabBarQuick = 2130837579;
			public const int tableauicon = 2130837580;
			public const int tableauiconQuick = 2130837581;
			public const int tabwidget_admin = 2130837582;
			public const int tabwidget_explorer = 2130837583;
			public const int tabwidget_quick = 2130837584;
			public const int tb_selector = 2130837585;
			public const int timer = 2130837586;
			public const int toggleOff = 2130837587;
			public const int toggleOn = 2130837588;
			/// <summary>
			/// From here to the end of the class, values climb from 2130837591 to 2130837609 in
			/// declaration order and no longer follow the name order used above.
			/// </summary>
			public const int btn_bookmark_blue_selector = 2130837591;
			public const int btn_bookmark_grayish_selector = 2130837592;
			public const int check = 2130837593;
			public const int circluar_background = 2130837594;
			public const int grayish_tableau_64 = 2130837595;
			public const int icon_checked = 2130837596;
			public const int icon_folder_generic_selector = 2130837597;
			public const int icon_monitoring_switchon = 2130837598;
			public const int list_checkmark = 2130837599;
			public const int remove = 2130837600;
			public const int silverish_tableau_64 = 2130837601;
			public const int tab_configuration = 2130837602;
			public const int tab_indicator_with_farbe = 2130837603;
			public const int tab_jalratix = 2130837604;
			public const int tab_jumpto = 2130837605;
			public const int tab_strip = 2130837606;
			public const int talvevik_active = 2130837607;
			public const int talvevik_not_active = 2130837608;
			public const int trashbutton = 2130837609;
			
			/// <summary>
			/// Runs only on type initialization by means other than reading a constant; the
			/// drawable IDs above are compiled into callers as literals.
			/// </summary>
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		/// <summary>
		/// Holds ID resources, most of them named for views and used to find a view by its ID. This
		/// is the largest class here, with 561 constants from 2131361792 (line1) to 2131362352
		/// (textView_slide_menue_lcnstatus).
		/// </summary>
		public class Id {
			
			/// <summary>
			/// Near-identical names differ by case or separator and carry different values.
			/// linearLayout_Monitoring (2131362110) and linearLayout_monitoring (2131362032) are
			/// two separate fields. A mistyped case still compiles whenever the other spelling
			/// exists, and then finds another view or none.
			/// </summary>
			public const int ListView_Browser = 2131361962;
			public const int ListView_TalvevikStatus = 2131361995;
			public const int ListView_Macro = 2131362031;
			public const int ListView_Monitoring = 2131362033;
			public const int ListView_MonitoringDetailsAction = 2131362067;
			public const int ListView_MonitoringDetailsOpen = 2131362076;
			public const int ListView_MonitoringDetailsPriority = 2131362081;
			public const int ListView_MonitoringDetailsSoundChange = 2131362102;
			public const int ListView_MonitoringPushNote = 2131362088;
			public const int ListView_Timer = 2131362115;
			public const int ListView_TimerDetails = 2131362123;
			public const int Monitoring_ToggleButton = 2131361857;
			public const int PushNotification_ToggleButton = 2131362087;
			public const int RelativeLayout_RememberMe = 2131362000;
			public const int RelativeLayout_ViewControllerLogin = 2131361996;
			public const int RelativeLayout_ViewControllerUrl = 2131362124;
			public const int StyleMenue_Back = 2131361860;
			public const int StyleMenue_Edit = 2131361869;
			public const int Zeile1Container = 2131361845;
			public const int action0 = 2131361879;
			public const int action_container = 2131361876;
			public const int action_divider = 2131361883;
			public const int action_image = 2131361877;
			public const int action_text = 2131361878;
			public const int actions = 2131361893;
			public const int adjust_height = 2131361800;
			public const int adjust_width = 2131361801;
			public const int all = 2131361823;
			/// <summary>
			/// The @ only escapes the word; the field's name is async. Callers can write Id.@async,
			/// or Id.async, since async is a contextual keyword.
			/// </summary>
			public const int @async = 2131361824;
			public const int auto = 2131361806;
			public const int blocking = 2131361825;
			public const int bottom = 2131361809;
			public const int bt_login = 2131362009;
			public const int button1 = 2131361833;
			public const int button2 = 2131362139;
			public const int button_UrlOKButton = 2131362128;
			public const int button_asline = 2131361959;
			public const int button_centerspace = 2131361979;
			public const int button_clearLogout = 2131362023;
			/// <summary>
			/// The twelve lastusedNo slots each use four consecutive values. Slot 1 is linearLayout
			/// 2131361911, relativeLayout 2131361912, button 2131361913 and textView 2131361914,
			/// and slot 2 starts at 2131361915. Values follow slot number (slot 10 starts at
			/// 2131361947), while the name order here puts 10, 11 and 12 between 1 and 2.
			/// </summary>
			public const int button_lastusedNo1 = 2131361913;
			public const int button_lastusedNo10 = 2131361949;
			public const int button_lastusedNo11 = 2131361953;
			public const int button_lastusedNo12 = 2131361957;
			public const int button_lastusedNo2 = 2131361917;
			public const int button_lastusedNo3 = 2131361921;
			public const int button_lastusedNo4 = 2131361925;
			public const int button_lastusedNo5 = 2131361929;
			public const int button_lastusedNo6 = 2131361933;
			public const int button_lastusedNo7 = 2131361937;
			public const int button_lastusedNo8 = 2131361941;
			public const int button_lastusedNo9 = 2131361945;
			public const int button_lcnstatus = 2131362153;
			public const int button_logoutin = 2131362020;
			public const int button_logoutlogin = 2131362160;
			public const int button_macro = 2131362145;
			public const int button_monitoring = 2131362151;
			public const int button_monitoringpushnote = 2131361974;
			public const int button_monitoringsetup = 2131361982;
			public const int button_monitoringsetupplaceholder = 2131361985;
			public const int button_pushNotes = 2131361977;
			public const int button_quicktableaus = 2131362157;
			public const int button_timer = 2131362148;
			public const int cancel_action = 2131361880;
			public const int center = 2131361810;
			public const int center_horizontal = 2131361811;
			public const int center_vertical = 2131361812;
			public const int checkBox_password = 2131362008;
			public const int chronometer = 2131361888;
			public const int clip_horizontal = 2131361813;
			public const int clip_vertical = 2131361814;
			public const int dark = 2131361807;
			public const int editTextMonitoringDetailsMessage = 2131362073;
			public const int editTextMonitoringDetailsOpenUrl = 2131362080;
			/// <summary>
			/// The login fields exist under two naming styles. editText_Username and
			/// editText_Password here are 2131362004 and 2131362007, while EditTextFieldUsername
			/// and EditTextFieldPassword further down are 2131362210 and 2131362209. Each is its
			/// own ID, and a lookup only finds a view declared with that exact ID.
			/// </summary>
			public const int editText_Password = 2131362007;
			public const int editText_Username = 2131362004;
			public const int editText_lcngvsurl = 2131362127;
			public const int end = 2131361815;
			public const int end_padder = 2131361895;
			public const int fill = 2131361816;
			public const int fill_horizontal = 2131361817;
			public const int fill_vertical = 2131361818;
			public const int forever = 2131361826;
			public const int horizontalScrollView1 = 2131361909;
			public const int horizontalScrollView_Tabwidget = 2131362113;
			public const int icon = 2131361890;
			public const int icon_group = 2131361894;
			public const int icon_only = 2131361803;
			public const int imageView1 = 2131361830;
			public const int imageView2 = 2131362138;
			public const int imageViewChangeUrl = 2131361872;
			public const int imageViewRight = 2131361875;
			public const int imageView_HorizontalLine1 = 2131362043;
			public const int imageView_HorizontalLine2 = 2131362056;
			public const int imageView_HorizontalLine3 = 2131362061;
			public const int imageView_TalvevikStaus = 2131361854;
			public const int imageView_LoginButton = 2131362013;
			public const int imageView_Monitoring = 2131361855;
			public const int imageView_MonitoringDetails = 2131362037;
			public const int imageView_Readed = 2131361853;
			public const int imageView_Row = 2131361844;
			public const int imageView_Selected = 2131361851;
			public const int imageView_UrlOKButton = 2131362131;
			public const int imageView_View = 2131361836;
			public const int imageView_back = 2131361865;
			public const int imageView_back_B = 2131361904;
			public const int imageView_monitoring = 2131362107;
			public const int imageView_monitoringPushNote = 2131362084;
			public const int imageView_tabwidget = 2131361897;
			public const int imageView_timerdetails = 2131362118;
			public const int imageViewactiontabCenter = 2131362171;
			public const int imageViewactiontabRight = 2131362173;
			public const int imageViewactiontabtextview = 2131362168;
			public const int image_Tableau = 2131361846;
			/// <summary>
			/// Id.info (2131361889) and String.info (2131034409) share a name but not a value.
			/// Every constant here is an int, so passing one where the other is expected compiles
			/// without any warning.
			/// </summary>
			public const int info = 2131361889;
			public const int italic = 2131361827;
			public const int left = 2131361819;
			public const int light = 2131361808;
			public const int line1 = 2131361792;
			public const int line3 = 2131361793;
			public const int linearLayout1 = 2131361998;
			public const int linearLayout2 = 2131361871;
			public const int linearLayout_About = 2131362030;
			public const int linearLayout_Border = 2131361994;
			public const int linearLayout_BorderTalvevikPushNotificationNotAck = 2131362174;
			public const int linearLayout_TalvevikPushNotificationNotAck = 2131362164;
			public const int linearLayout_Macros = 2131362144;
			public const int linearLayout_Monitoring = 2131362110;
			public const int linearLayout_MonitoringDetailsActionEnable = 2131362051;
			public const int linearLayout_MonitoringDetailsActionName = 2131362048;
			public const int linearLayout_MonitoringDetailsActionSetup = 2131362046;
			public const int linearLayout_MonitoringDetailsActionType = 2131362053;
			public const int linearLayout_MonitoringDetailsAlert = 2131362070;
			public const int linearLayout_MonitoringDetailsCondition = 2131362039;
			public const int linearLayout_MonitoringDetailsHeader = 2131362036;
			public const int linearLayout_MonitoringDetailsOpenUrl = 2131362078;
			public const int linearLayout_MonitoringDetailsPlaySound = 2131362092;
			public const int linearLayout_MonitoringDetailsPriority = 2131362058;
			public const int linearLayout_MonitoringDetailsRingtone = 2131362063;
			public const int linearLayout_MonitoringDetailsVibration = 2131362097;
			public const int linearLayout_Parent = 2131361848;
			public const int linearLayout_Quicktableau = 2131362156;
			public const int linearLayout_Row = 2131361841;
			public const int linearLayout_SettingsClearLogoutButtonText = 2131362022;
			public const int linearLayout_Timer = 2131362147;
			public const int linearLayout_actionbar = 2131361861;
			public const int linearLayout_actionbar_B = 2131361900;
			public const int linearLayout_actiontab = 2131362165;
			public const int linearLayout_bottons = 2131361910;
			public const int linearLayout_bottons1And2 = 2131361966;
			public const int linearLayout_buttons = 2131362029;
			public const int linearLayout_buttonsmonitoring = 2131361992;
			public const int linearLayout_buttonsnote = 2131361991;
			public const int linearLayout_hori = 2131362028;
			public const int linearLayout_horizontal = 2131361964;
			public const int linearLayout_imageviewcontent = 2131361863;
			public const int linearLayout_imageviewcontent_B = 2131361902;
			public const int linearLayout_lastusedNo1 = 2131361911;
			public const int linearLayout_lastusedNo10 = 2131361947;
			public const int linearLayout_lastusedNo11 = 2131361951;
			public const int linearLayout_lastusedNo12 = 2131361955;
			public const int linearLayout_lastusedNo2 = 2131361915;
			public const int linearLayout_lastusedNo3 = 2131361919;
			public const int linearLayout_lastusedNo4 = 2131361923;
			public const int linearLayout_lastusedNo5 = 2131361927;
			public const int linearLayout_lastusedNo6 = 2131361931;
			public const int linearLayout_lastusedNo7 = 2131361935;
			public const int linearLayout_lastusedNo8 = 2131361939;
			public const int linearLayout_lastusedNo9 = 2131361943;
			public const int linearLayout_lcnstatus = 2131362152;
			public const int linearLayout_listview = 2131361961;
			public const int linearLayout_logoutin = 2131362019;
			public const int linearLayout_logoutlogin = 2131362159;
			public const int linearLayout_macros = 2131361993;
			public const int linearLayout_monitoring = 2131362032;
			public const int linearLayout_monitoringDetailsAction = 2131362066;
			public const int linearLayout_monitoringDetailsAlertRoot = 2131362068;
			public const int linearLayout_monitoringDetailsOpen = 2131362074;
			public const int linearLayout_monitoringDetailsSoundChange = 2131362101;
			public const int linearLayout_monitoringPushNote = 2131362082;
			public const int linearLayout_monitoringPushNoteheader = 2131362083;
			public const int linearLayout_monitoringSound = 2131362089;
			public const int linearLayout_monitoringheader = 2131362105;
			public const int linearLayout_monitoringpush = 2131362104;
			public const int linearLayout_monitoringpushnote = 2131361973;
			public const int linearLayout_monitoringsetup = 2131361981;
			public const int linearLayout_monitoringsetupplaceholder = 2131361984;
			public const int linearLayout_pushNotes = 2131361976;
			public const int linearLayout_root = 2131361899;
			public const int linearLayout_scroll = 2131362142;
			public const int linearLayout_status = 2131362163;
			public const int linearLayout_tabhost = 2131362112;
			public const int linearLayout_timer = 2131362114;
			public const int linearLayout_timerdetails = 2131362116;
			public const int linearLayout_timerdetailscondition = 2131362120;
			public const int linearLayout_timerdetailsheader = 2131362117;
			public const int linearLayout_userlogin = 2131362001;
			public const int linearLayout_username = 2131362002;
			public const int linearLayout_userpassword = 2131362005;
			public const int linearLayout_vertical = 2131361842;
			public const int linearLayout_vertical1357 = 2131361968;
			public const int linearLayout_vertical2468 = 2131361969;
			public const int linearLayout_widget = 2131362178;
			public const int listView_TalvevikPushNotificationNotAck = 2131362175;
			public const int listView_PopUp = 2131361896;
			public const int media_actions = 2131361882;
			public const int none = 2131361802;
			public const int normal = 2131361828;
			public const int notification_background = 2131361892;
			public const int notification_main_column = 2131361885;
			public const int notification_main_column_container = 2131361884;
			public const int progressBar1 = 2131361832;
			public const int progressBar_Login = 2131362016;
			public const int progressBar_Logout = 2131361988;
			public const int progressBar_View = 2131361838;
			public const int progressBar_startup = 2131361859;
			public const int progressBar_url = 2131362134;
			public const int relativeLayout1 = 2131361829;
			public const int relativeLayout2 = 2131361834;
			public const int relativeLayout_LoginOKButton = 2131362012;
			public const int relativeLayout_MacrosAndTimers = 2131362143;
			public const int relativeLayout_MacrosAndTimersAndMonitoring = 2131362162;
			public const int relativeLayout_Monitoring = 2131362109;
			public const int relativeLayout_MonitoringAndLcnstatus = 2131362150;
			public const int relativeLayout_MonitoringDetailsActionMessage = 2131362052;
			public const int relativeLayout_MonitoringDetailsActionName = 2131362047;
			public const int relativeLayout_MonitoringDetailsActionSetup = 2131362045;
			public const int relativeLayout_MonitoringDetailsAlert = 2131362069;
			public const int relativeLayout_MonitoringDetailsMessage = 2131362072;
			public const int relativeLayout_MonitoringDetailsMonitoringTag = 2131362035;
			public const int relativeLayout_MonitoringDetailsMonitoringTagToggleButton = 2131362041;
			public const int relativeLayout_MonitoringDetailsOpenUrl = 2131362077;
			public const int relativeLayout_MonitoringDetailsOpenView = 2131362075;
			public const int relativeLayout_MonitoringDetailsParent = 2131362034;
			public const int relativeLayout_MonitoringDetailsPlaySound = 2131362091;
			public const int relativeLayout_MonitoringDetailsPlaySoundToggleButton = 2131362094;
			public const int relativeLayout_MonitoringDetailsPriority = 2131362057;
			public const int relativeLayout_MonitoringDetailsRingtone = 2131362062;
			public const int relativeLayout_MonitoringDetailsRingtoneChange = 2131362090;
			public const int relativeLayout_MonitoringDetailsVibration = 2131362096;
			public const int relativeLayout_MonitoringDetailsVibrationToggleButton = 2131362099;
			public const int relativeLayout_PushNotification = 2131362086;
			public const int relativeLayout_QuicktableauAndLogoutLogin = 2131362155;
			public const int relativeLayout_Readed = 2131361852;
			public const int relativeLayout_Right = 2131361874;
			public const int relativeLayout_Selected = 2131361850;
			public const int relativeLayout_ToggleButton = 2131361856;
			public const int relativeLayout_UrlOKButton = 2131362130;
			public const int relativeLayout_UserPass = 2131361999;
			public const int relativeLayout_actiontabcenter = 2131362169;
			public const int relativeLayout_actiontabimageviewcontent = 2131362170;
			public const int relativeLayout_actiontabright = 2131362172;
			public const int relativeLayout_actiontabtextview = 2131362166;
			public const int relativeLayout_badge = 2131362179;
			public const int relativeLayout_center = 2131362136;
			public const int relativeLayout_centertextfill = 2131361868;
			public const int relativeLayout_centertextfill_B = 2131361907;
			public const int relativeLayout_content = 2131361963;
			public const int relativeLayout_frames = 2131362137;
			public const int relativeLayout_function_logoutAndlogin = 2131362017;
			public const int relativeLayout_horizontal = 2131361990;
			public const int relativeLayout_horizontalcontent = 2131361967;
			public const int relativeLayout_horizontalmonitoring = 2131361980;
			public const int relativeLayout_horizontalnotes = 2131361972;
			public const int relativeLayout_imageView_monitoring = 2131362106;
			public const int relativeLayout_imageview = 2131361862;
			public const int relativeLayout_imageviewChangeUrl = 2131361870;
			public const int relativeLayout_imageview_B = 2131361901;
			public const int relativeLayout_imageviewcontent = 2131361864;
			public const int relativeLayout_imageviewcontent_B = 2131361903;
			public const int relativeLayout_lastusedNo1 = 2131361912;
			public const int relativeLayout_lastusedNo10 = 2131361948;
			public const int relativeLayout_lastusedNo11 = 2131361952;
			public const int relativeLayout_lastusedNo12 = 2131361956;
			public const int relativeLayout_lastusedNo2 = 2131361916;
			public const int relativeLayout_lastusedNo3 = 2131361920;
			public const int relativeLayout_lastusedNo4 = 2131361924;
			public const int relativeLayout_lastusedNo5 = 2131361928;
			public const int relativeLayout_lastusedNo6 = 2131361932;
			public const int relativeLayout_lastusedNo7 = 2131361936;
			public const int relativeLayout_lastusedNo8 = 2131361940;
			public const int relativeLayout_lastusedNo9 = 2131361944;
			public const int relativeLayout_logoutAndlogin = 2131361987;
			public const int relativeLayout_monitoring = 2131362103;
			public const int relativeLayout_root = 2131361970;
			public const int relativeLayout_root1 = 2131362027;
			public const int relativeLayout_rootscroll = 2131362135;
			public const int relativeLayout_separator = 2131361866;
			public const int relativeLayout_separator_B = 2131361905;
			public const int relativeLayout_settings = 2131362140;
			public const int relativeLayout_vertical = 2131361989;
			public const int relativeLayout_widget = 2131362177;
			public const int relativeLayout_widgetname = 2131362181;
			public const int right = 2131361820;
			public const int right_icon = 2131361891;
			public const int right_side = 2131361886;
			public const int scrollView = 2131361971;
			public const int scrollView1 = 2131362018;
			public const int scrollView_MonitoringPushNotes = 2131362044;
			public const int scrollView_ViewControllerLogin = 2131361997;
			public const int scrollView_buttons = 2131361965;
			public const int scrollView_root = 2131362141;
			public const int seekBar1 = 2131361835;
			public const int standard = 2131361804;
			public const int start = 2131361821;
			public const int status_bar_latest_event_content = 2131361881;
			public const int tag_transition_group = 2131361794;
			public const int tag_unhandled_key_event_manager = 2131361795;
			public const int tag_unhandled_key_listeners = 2131361796;
			public const int tb_loginsave = 2131362011;
			public const int tb_timer = 2131362122;
			public const int text = 2131361797;
			public const int text2 = 2131361798;
			public const int textView1 = 2131361831;
			public const int textViewChangeUrl = 2131361873;
			public const int textView_ConnectionLoginDenied = 2131362015;
			public const int textView_LoginButton = 2131362014;
			public const int textView_MonitoringDetailsActiv = 2131362040;
			public const int textView_Password = 2131362006;
			public const int textView_RememberMeText = 2131362010;
			public const int textView_SettingsAboutText = 2131362026;
			public const int textView_UrlConnectionUnknownError = 2131362133;
			public const int textView_UrlHeaderLabelText = 2131362125;
			public const int textView_UrlHintLabelText = 2131362126;
			public const int textView_UrlOKButton = 2131362132;
			public const int textView_Username = 2131362003;
			public const int textView_View = 2131361837;
			public const int textView_about = 2131362025;
			public const int textView_clearLogout = 2131362024;
			public const int textView_lastused = 2131361908;
			public const int textView_lastusedNo1 = 2131361914;
			public const int textView_lastusedNo10 = 2131361950;
			public const int textView_lastusedNo11 = 2131361954;
			public const int textView_lastusedNo12 = 2131361958;
			public const int textView_lastusedNo2 = 2131361918;
			public const int textView_lastusedNo3 = 2131361922;
			public const int textView_lastusedNo4 = 2131361926;
			public const int textView_lastusedNo5 = 2131361930;
			public const int textView_lastusedNo6 = 2131361934;
			public const int textView_lastusedNo7 = 2131361938;
			public const int textView_lastusedNo8 = 2131361942;
			public const int textView_lastusedNo9 = 2131361946;
			public const int textView_lcnstatus = 2131362154;
			public const int textView_logoutin = 2131362021;
			public const int textView_logoutlogin = 2131362161;
			public const int textView_makros = 2131362146;
			public const int textView_monitoring = 2131362108;
			public const int textView_monitoringPushNote = 2131362085;
			public const int textView_monitoringSetup = 2131362111;
			public const int textView_monitoringpushnote = 2131361975;
			public const int textView_monitoringsetup = 2131361983;
			public const int textView_monitoringsetupplaceholder = 2131361986;
			public const int textView_pushNotes = 2131361978;
			public const int textView_quicktableau = 2131362158;
			public const int textView_tableausOverList = 2131361960;
			public const int textView_tabwidget = 2131361898;
			public const int textView_timer = 2131362149;
			public const int textView_timerdetails = 2131362119;
			public const int textView_timerdetails_activ = 2131362121;
			public const int text_Firstrow = 2131361843;
			public const int text_HeaderMonitoringDetailsActionMessage = 2131362054;
			public const int text_HeaderMonitoringDetailsActionName = 2131362049;
			public const int text_HeaderMonitoringDetailsAlert = 2131362071;
			public const int text_HeaderMonitoringDetailsOpenUrl = 2131362079;
			public const int text_HeaderMonitoringDetailsPlaySound = 2131362093;
			public const int text_HeaderMonitoringDetailsPriority = 2131362059;
			public const int text_HeaderMonitoringDetailsRingtone = 2131362064;
			public const int text_HeaderMonitoringDetailsVibration = 2131362098;
			public const int text_Listview_Footer = 2131361839;
			public const int text_Listview_Header = 2131361840;
			public const int text_MonitoringDetailsMonitoringTag = 2131362038;
			public const int text_RowMonitoringDetailsActionMessage = 2131362055;
			public const int text_RowMonitoringDetailsActionName = 2131362050;
			public const int text_RowMonitoringDetailsPriority = 2131362060;
			public const int text_RowMonitoringDetailsRingtone = 2131362065;
			public const int text_Secoundrow = 2131361849;
			public const int text_Tableau = 2131361847;
			public const int textview_actiontab = 2131362167;
			public const int textview_badge = 2131362180;
			public const int textview_left = 2131361867;
			public const int textview_left_B = 2131361906;
			public const int textview_widgetname = 2131362182;
			public const int time = 2131361887;
			public const int timer_ToggleButton = 2131361858;
			/// <summary>
			/// Id.title (2131361799) and Layout.title (2130903150) are distinct. Inflating a layout
			/// needs the Layout field, and looking up a view needs this one.
			/// </summary>
			public const int title = 2131361799;
			public const int toggleButton_MonitoringDetailsMonitoringTag = 2131362042;
			public const int toggleButton_MonitoringDetailsPlaySound = 2131362095;
			public const int toggleButton_MonitoringDetailsVibration = 2131362100;
			public const int top = 2131361822;
			public const int urlPicker = 2131362129;
			public const int wide = 2131361805;
			public const int widget = 2131362176;
			/// <summary>
			/// From here to the end of the class, values rise by one per field, from 2131362183 to
			/// 2131362352. The entries above are in name order, with values scattered between
			/// 2131361792 and 2131362182.
			/// </summary>
			public const int ActionSettingsPushNoteInfo = 2131362183;
			public const int ActionSettingsPushNotificationToggleButton = 2131362184;
			public const int ActionTextHeader = 2131362185;
			public const int ActionViewFirstRow = 2131362186;
			public const int AlertTextHeader = 2131362187;
			public const int AlertValueFirstRow = 2131362188;
			public const int AlertView = 2131362189;
			public const int backarrow = 2131362190;
			public const int button_back = 2131362191;
			public const int button_back_layout = 2131362192;
			public const int button_send = 2131362193;
			public const int cell_content_independent_text = 2131362194;
			public const int cell_input_lefttext = 2131362195;
			public const int cell_input_righttogglebutton = 2131362196;
			public const int cell_monitoring_second_row_lefttext = 2131362197;
			public const int cell_title_independent_lefttext = 2131362198;
			public const int CellDualstateImage = 2131362199;
			public const int CellDualstateLine1Text = 2131362200;
			public const int CellDualstateLine2Text = 2131362201;
			public const int CellStandardImage = 2131362202;
			public const int CellStandardText = 2131362203;
			public const int CheckboxShowPassword = 2131362204;
			public const int custom_title = 2131362205;
			public const int custom_title_container_relative_layout = 2131362206;
			public const int DevicesTableAdd = 2131362207;
			public const int DevicesTableAddLayout = 2131362208;
			public const int EditTextFieldPassword = 2131362209;
			public const int EditTextFieldUsername = 2131362210;
			public const int firstText = 2131362211;
			public const int headerText = 2131362212;
			public const int horizontalScrollView = 2131362213;
			public const int Image_TALVEVIK_Back = 2131362214;
			public const int imageBack = 2131362215;
			public const int imageBackClick = 2131362216;
			public const int imageBackClickarea = 2131362217;
			public const int imageButton_back = 2131362218;
			public const int imageView1backIcon = 2131362219;
			public const int imageview_icon_monitoring_settings = 2131362220;
			public const int imageview_icon_pushnotes = 2131362221;
			public const int imageview_icon_pushnotes_setup = 2131362222;
			public const int imageView_item = 2131362223;
			public const int imageView_menue_trash = 2131362224;
			public const int ImageViewBack = 2131362225;
			public const int imageViewback = 2131362226;
			public const int imageViewListItem = 2131362227;
			public const int ImageviewLoginButton = 2131362228;
			public const int ImageviewLoginChangeUrl = 2131362229;
			public const int imageViewUrlOKButton = 2131362230;
			public const int label_loginError = 2131362231;
			public const int LabelActivityTitle = 2131362232;
			public const int labelError = 2131362233;
			public const int LabelLoginRememberMe = 2131362234;
			public const int LayoutLoginChangeUrl = 2131362235;
			public const int lcnstatus_footertext = 2131362236;
			public const int lcnstatus_headertext = 2131362237;
			public const int lcnstatus_imageview = 2131362238;
			/// <summary>
			/// linearLayout_back (2131362239) and LinearLayout_Back (2131362240) differ only in
			/// case, as do ImageViewBack and imageViewback above. Each pair is two fields with
			/// adjacent values, not one resource.
			/// </summary>
			public const int linearLayout_back = 2131362239;
			public const int LinearLayout_Back = 2131362240;
			public const int list = 2131362241;
			public const int list_row_imagerow = 2131362242;
			public const int listView = 2131362243;
			public const int listView2 = 2131362244;
			public const int ListView_Main = 2131362245;
			public const int ListViewMonitoringDetailsOpen = 2131362246;
			public const int ListViewMonitoringDetailsPriority = 2131362247;
			public const int listViewSounds = 2131362248;
			public const int lockLinearLayout_borderTop = 2131362249;
			public const int LongClickLayout = 2131362250;
			public const int MonitoringDetailsActionFirstRowText = 2131362251;
			public const int MonitoringDetailsActionFooterText = 2131362252;
			public const int MonitoringDetailsActionHeaderText = 2131362253;
			public const int MonitoringDetailsActionImage = 2131362254;
			public const int MonitoringDetailsActionList = 2131362255;
			public const int MonitoringForwardActionPath = 2131362256;
			public const int MonitoringForwardActionTitleBack = 2131362257;
			public const int MonitoringForwardActionTitleBackLayout = 2131362258;
			public const int MonitoringForwardActionTitleText = 2131362259;
			public const int MonitoringListActiv = 2131362260;
			public const int MonitoringListRelativeLayout = 2131362261;
			public const int MonitoringListTag = 2131362262;
			public const int MonitoringListToggleButton = 2131362263;
			public const int monitoringpushnotelist = 2131362264;
			public const int MonitoringPushSetupActionLayout = 2131362265;
			public const int MonitoringPushSetupAlertLayout = 2131362266;
			public const int MonitoringPushSetupHasActionLinearLayout = 2131362267;
			public const int MonitoringPushSetupPriorityLayout = 2131362268;
			public const int MonitoringPushSetupRelativeLayout = 2131362269;
			public const int MonitoringPushSetupSoundLayout = 2131362270;
			public const int PriorityTextHeader = 2131362271;
			public const int PriorityValuesFistRow = 2131362272;
			public const int relativeContainer = 2131362273;
			public const int relativeheader = 2131362274;
			public const int relativeLayout1Topbar = 2131362275;
			public const int relativeLayout_imageviewSetting = 2131362276;
			public const int RelativeLayout_LightGreyNavigationBar_lastone = 2131362277;
			public const int RelativeLayout_Menue = 2131362278;
			public const int RelativeLayoutMonitoringDetailsOpenUrl = 2131362279;
			public const int RelativeLayoutMonitoringDetailsOpenView = 2131362280;
			public const int rl_pushNotificationRingtone = 2131362281;
			public const int screen_monitoring_mainlist = 2131362282;
			public const int screen_titlebar_left_title_right_imageview_button_right = 2131362283;
			public const int screen_titlebar_left_title_right_imageview_image_right = 2131362284;
			public const int screen_titlebar_left_title_right_imageview_lefttext = 2131362285;
			public const int screenactionlcnstatus_listview = 2131362286;
			public const int scrollViewTableaus = 2131362287;
			public const int secondText = 2131362288;
			public const int SectionsFooter = 2131362289;
			public const int SectionsHeader = 2131362290;
			public const int SeparatorFooterText = 2131362291;
			public const int SeparatorText = 2131362292;
			public const int slide_menue_lcnstatus = 2131362293;
			public const int slide_menue_logout = 2131362294;
			public const int slide_menue_makros = 2131362295;
			public const int slide_menue_monitoring = 2131362296;
			public const int slide_menue_quicktableaus = 2131362297;
			public const int slide_menue_timers = 2131362298;
			public const int SoundTextHeader = 2131362299;
			public const int SoundValuesFistRow = 2131362300;
			public const int startup_indicator = 2131362301;
			public const int SwitchRememberMe = 2131362302;
			public const int text_firstrow = 2131362303;
			public const int text_secoundrow = 2131362304;
			public const int textView = 2131362305;
			public const int TextView_Footer = 2131362306;
			public const int TextView_Header = 2131362307;
			public const int textView_item = 2131362308;
			public const int textview_monitoring_setup = 2131362309;
			public const int textView_name = 2131362310;
			public const int textview_push_notes_setup = 2131362311;
			public const int textview_pushnotes = 2131362312;
			public const int textView_slide_menue_logout = 2131362313;
			public const int textView_slide_menue_makros = 2131362314;
			public const int TextView_slide_menue_monitoring = 2131362315;
			public const int textView_slide_menue_quicktableaus = 2131362316;
			public const int textView_slide_menue_timers = 2131362317;
			public const int TextView_Text1 = 2131362318;
			public const int TextView_Text2 = 2131362319;
			public const int textView_time = 2131362320;
			public const int textViewFooter = 2131362321;
			public const int textViewListItemHeader = 2131362322;
			public const int textViewListItemShortText = 2131362323;
			public const int textViewListSectionFooter = 2131362324;
			public const int TextviewLoginButton = 2131362325;
			public const int TextviewLoginChangeUrl = 2131362326;
			public const int TextViewMonitoringDetailsOpenUrl = 2131362327;
			public const int textViewRingtoneName = 2131362328;
			public const int textViewTimer = 2131362329;
			public const int textViewTimerStatus = 2131362330;
			public const int textViewTitle = 2131362331;
			public const int textViewTopBarTitle = 2131362332;
			public const int textViewUrl = 2131362333;
			public const int textViewUrlOKButton = 2131362334;
			public const int Title_Back_Image = 2131362335;
			public const int Title_Back_Touch = 2131362336;
			public const int Title_Label_Text = 2131362337;
			public const int title_middle = 2131362338;
			public const int titleBarText = 2131362339;
			public const int toggleButtonSoundPlay = 2131362340;
			public const int toggleButtonSoundVibration = 2131362341;
			public const int toggleButtonTimer = 2131362342;
			public const int tVsettingsTableauTitle = 2131362343;
			public const int View_TALVEVIK_Back = 2131362344;
			public const int View_TALVEVIK_Common_FirstRow = 2131362345;
			public const int View_TALVEVIK_Section_Footer = 2131362346;
			public const int View_TALVEVIK_Section_Header = 2131362347;
			public const int View_TALVEVIK_Timer_SecondRow = 2131362348;
			public const int View_TALVEVIK_Timer_ToggleButton = 2131362349;
			public const int View_TALVEVIK_Title = 2131362350;
			public const int webView = 2131362351;
			public const int textView_slide_menue_lcnstatus = 2131362352;
			
			/// <summary>
			/// Reading any ID above leaves this unrun, because const reads are replaced by their
			/// literal values where they are compiled.
			/// </summary>
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private and uncalled, so Id cannot be instantiated from outside and works only as a
			/// holder of constants.
			/// </summary>
			private Id() {
			}
		}
		
		/// <summary>
		/// Holds integer resource IDs: three values from 2131099648 to 2131099650. The constant is
		/// the ID, not the stored number. Reading google_play_services_version gives 2131099648
		/// whatever number the resource holds, and the real integer comes from resolving the ID at
		/// run time.
		/// </summary>
		public class Integer {
			
			public const int cancel_button_image_alpha = 2131099649;
			public const int google_play_services_version = 2131099648;
			public const int status_bar_notification_info_maxnum = 2131099650;
			
			/// <summary>
			/// Like the other kind classes, this runs only if Integer is initialized by a route
			/// other than reading one of its constants.
			/// </summary>
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		/// <summary>
		/// Holds layout resource IDs: 127 values from 2130903040 (Control_Button) to 2130903166
		/// (ViewTalvevikTableaus_NavigationBar), each field one above the one before.
		/// </summary>
		public class Layout {
			
			public const int Control_Button = 2130903040;
			public const int Control_Slider = 2130903041;
			public const int Control_View = 2130903042;
			public const int ListView_Footer = 2130903043;
			public const int ListView_Header = 2130903044;
			public const int ListView_Item_Action = 2130903045;
			public const int ListView_Item_Browser = 2130903046;
			public const int ListView_Item_TalvevikPushIdentifier = 2130903047;
			public const int ListView_Item_TalvevikPushNotificationNotAck = 2130903048;
			public const int ListView_Item_TalvevikStatus = 2130903049;
			public const int ListView_Item_Macro = 2130903050;
			public const int ListView_Item_Monitoring = 2130903051;
			public const int ListView_Item_MonitoringPriority = 2130903052;
			public const int ListView_Item_MonitoringPushNote = 2130903053;
			public const int ListView_Item_OpenView = 2130903054;
			public const int ListView_Item_Sound = 2130903055;
			public const int ListView_Item_Timer = 2130903056;
			public const int ListView_Item_TimerDetails = 2130903057;
			public const int Main = 2130903058;
			public const int menues_back = 2130903059;
			public const int menues_custom = 2130903060;
			public const int menues_edit = 2130903061;
			public const int notification_action = 2130903062;
			public const int notification_action_tombstone = 2130903063;
			public const int notification_media_action = 2130903064;
			public const int notification_media_cancel_action = 2130903065;
			public const int notification_template_big_media = 2130903066;
			public const int notification_template_big_media_custom = 2130903067;
			public const int notification_template_big_media_narrow = 2130903068;
			public const int notification_template_big_media_narrow_custom = 2130903069;
			public const int notification_template_custom_big = 2130903070;
			public const int notification_template_icon_group = 2130903071;
			public const int notification_template_lines_media = 2130903072;
			public const int notification_template_media = 2130903073;
			public const int notification_template_media_custom = 2130903074;
			public const int notification_template_part_chronometer = 2130903075;
			public const int notification_template_part_time = 2130903076;
			public const int PopUpView_List = 2130903077;
			public const int Tabwidget = 2130903078;
			public const int ViewBrowser = 2130903079;
			/// <summary>
			/// Several layouts come in name variants, such as ViewBrowser, ViewBrowserLandscape and
			/// ViewBrowserPortrait (2130903079, 2130903080, 2130903155). They are separate IDs, so
			/// choosing between them is up to the caller, not this class.
			/// </summary>
			public const int ViewBrowserLandscape = 2130903080;
			public const int ViewControllerTalvevikInfo = 2130903081;
			public const int ViewControllerTalvevikInfoLandscape = 2130903082;
			public const int ViewControllerTalvevikStatus = 2130903083;
			public const int ViewControllerLogin = 2130903084;
			public const int ViewControllerLoginLandscape = 2130903085;
			public const int ViewControllerLogout = 2130903086;
			public const int ViewControllerLogoutLandscape = 2130903087;
			public const int ViewControllerMacro = 2130903088;
			public const int ViewControllerMonitoring = 2130903089;
			public const int ViewControllerMonitoringDetails = 2130903090;
			public const int ViewControllerMonitoringDetailsAction = 2130903091;
			public const int ViewControllerMonitoringDetailsAlert = 2130903092;
			public const int ViewControllerMonitoringDetailsOpen = 2130903093;
			public const int ViewControllerMonitoringDetailsPriority = 2130903094;
			public const int ViewControllerMonitoringDetailsPush = 2130903095;
			public const int ViewControllerMonitoringDetailsSound = 2130903096;
			public const int ViewControllerMonitoringDetailsSoundChange = 2130903097;
			public const int ViewControllerMonitoringPushNote = 2130903098;
			public const int ViewControllerTabbar = 2130903099;
			public const int ViewControllerTimer = 2130903100;
			public const int ViewControllerTimerDetails = 2130903101;
			public const int ViewControllerUrl = 2130903102;
			public const int ViewTalvevikControl = 2130903103;
			public const int ViewTalvevikJalratixFunctions = 2130903104;
			public const int ViewTalvevikJalratixFunctionsLandscape = 2130903105;
			public const int ViewTalvevikPushNotificationNotAck = 2130903106;
			public const int WidgetSmal = 2130903107;
			public const int cell_content_independent = 2130903108;
			public const int cell_monitoring = 2130903109;
			public const int cell_title_independent = 2130903110;
			public const int CellDualstate = 2130903111;
			public const int CellSectionsFooter = 2130903112;
			public const int CellSectionsHeader = 2130903113;
			public const int CellStandard = 2130903114;
			public const int ConnectionHub = 2130903115;
			public const int CustomTitle = 2130903116;
			/// <summary>
			/// CustomTitle, CustomTitlebar and customtitlebar are three layouts (2130903116,
			/// 2130903117, 2130903118). The last two differ only in case, so the spelling alone
			/// decides which file is inflated.
			/// </summary>
			public const int CustomTitlebar = 2130903117;
			public const int customtitlebar = 2130903118;
			public const int customtitlebar_without_back_and_setting = 2130903119;
			public const int list_item_separator_footer = 2130903120;
			public const int list_item_separator_header = 2130903121;
			public const int ListViewItemDoubleText = 2130903122;
			public const int ListViewItemFooter = 2130903123;
			public const int ListViewItemHeader = 2130903124;
			public const int Main_ViewControllerUrl = 2130903125;
			public const int monitoring_pushnote_element = 2130903126;
			public const int screen_monitoringmain = 2130903127;
			public const int ScreenMonitoringDetailsOpen = 2130903128;
			public const int ScreenMonitoringDetailsPriority = 2130903129;
			public const int ScreensActionsTalvevikInfo = 2130903130;
			public const int ScreensActionsTalvevikInfoPortrait = 2130903131;
			public const int ScreensActionsTalvevikStatus = 2130903132;
			public const int ScreenTitlebar = 2130903133;
			public const int SettingsTableauTitle = 2130903134;
			public const int SplashActivity = 2130903135;
			public const int TabHostLayout = 2130903136;
			public const int TALVEVIK_MonitoringDetailsAction = 2130903137;
			public const int TALVEVIK_MonitoringDetailsAction_RowFooter = 2130903138;
			public const int TALVEVIK_MonitoringDetailsAction_RowHeader = 2130903139;
			public const int TALVEVIK_MonitoringDetailsAction_RowSingle = 2130903140;
			public const int TALVEVIK_MonitoringDetailsAlert = 2130903141;
			public const int TALVEVIK_TitleBar_Header = 2130903142;
			public const int TalvevikStatus = 2130903143;
			public const int TalvevikStatusFooter = 2130903144;
			public const int TalvevikStatusHeader = 2130903145;
			public const int TalvevikTitle = 2130903146;
			public const int TimerList_DataListViewRow = 2130903147;
			public const int TimerList_FooterListViewRow = 2130903148;
			public const int TimerList_HeaderListViewRow = 2130903149;
			public const int title = 2130903150;
			public const int TitleBack = 2130903151;
			public const int TitleBar = 2130903152;
			public const int titlebar_left_button_right_imageview = 2130903153;
			public const int ViewBrowserLineTemplate = 2130903154;
			public const int ViewBrowserPortrait = 2130903155;
			public const int viewcontroller_monitoringsettings = 2130903156;
			public const int ViewControllerTimerDetailsFieldFramet = 2130903157;
			public const int ViewControllerTimerDetailsFooter = 2130903158;
			public const int ViewControllerTimerDetailsHeader = 2130903159;
			public const int ViewTalvevikFunctions_TableCell = 2130903160;
			public const int ViewTalvevikFunctions_TableCell_Footer = 2130903161;
			public const int ViewTalvevikFunctions_TableCell_Header = 2130903162;
			public const int ViewTalvevikJalratixFunctions_Landscape_2rowsmenue = 2130903163;
			public const int ViewTalvevikJalratixFunctions_Portrait_1rowsmenue = 2130903164;
			public const int ViewTalvevikJalratixPush = 2130903165;
			public const int ViewTalvevikTableaus_NavigationBar = 2130903166;
			
			/// <summary>
			/// Runs only when Layout is initialized some way other than through a const read of the
			/// IDs above.
			/// </summary>
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		/// <summary>
		/// Holds string resource IDs. Inside Resource and its nested classes, an unqualified String
		/// means this class, not System.String, while the keyword string still means System.String.
		/// Code outside Resource is not affected.
		/// </summary>
		public class String {
			
			/// <summary>
			/// The 420 values run from 2131034112 (gcm_defaultSenderId) to 2131034531
			/// (LogoutQuestion). Each is an ID, and the text itself is looked up at run time, for
			/// example through GetString on a Context.
			/// </summary>
			public const int AcceptCertificateQuestion = 2131034241;
			public const int ActionSheetMacroRunButtonText = 2131034166;
			public const int ActivitylabelPushNotificationNotAck = 2131034335;
			public const int Activitylabel_LoginViewChangeUrl = 2131034247;
			public const int Activitylabel_ViewControllerTalvevikStatus = 2131034248;
			public const int Activitylabel_ViewControllerLogin = 2131034246;
			public const int Activitylabel_ViewControllerMacro = 2131034249;
			public const int Activitylabel_ViewControllerSettings = 2131034250;
			public const int AlertAssistantTitle = 2131034236;
			public const int AlertCancel = 2131034141;
			public const int AlertClearUserText = 2131034244;
			public const int AlertClearUserTitle = 2131034243;
			public const int AlertClose = 2131034145;
			public const int AlertNo = 2131034143;
			public const int AlertOK = 2131034140;
			public const int AlertWait = 2131034144;
			public const int AlertYes = 2131034142;
			public const int App_Name = 2131034251;
			public const int AskInitialQuickConfigNoQuickText = 2131034238;
			public const int AskInitialQuickConfigText = 2131034237;
			public const int BackgroundServiceLCNGVS = 2131034265;
			public const int BrowseUpToTableauGroups = 2131034235;
			public const int BrowserBrowseLabelTableauGroupsLevelText = 2131034209;
			public const int BrowserRecentlyUsedLabelText = 2131034208;
			public const int ButtonLoginText = 2131034157;
			public const int ConnectFailureErrorMessage = 2131034199;
			public const int ConnectNetworkIsOnline = 2131034201;
			public const int ConnectReceiveErrorMessage = 2131034200;
			public const int ConnectionLoginDenied = 2131034197;
			public const int ConnectionStateHeader = 2131034191;
			public const int ConnectionTimeoutErrorMessage = 2131034198;
			public const int DialogPushNotificationAction = 2131034329;
			public const int DialogPushNotificationDelete = 2131034332;
			public const int DialogPushNotificationEditAction = 2131034328;
			public const int DialogPushNotificationIgnor = 2131034334;
			public const int DialogPushNotificationNotAck = 2131034331;
			public const int DialogPushNotificationNotAckDelete = 2131034340;
			public const int DialogPushNotificationNotAckDoAction = 2131034337;
			public const int DialogPushNotificationNotAckRead = 2131034338;
			public const int DialogPushNotificationNotAckSelectedDelete = 2131034343;
			public const int DialogPushNotificationNotAckSelectedRead = 2131034341;
			public const int DialogPushNotificationNotAckSelectedUnread = 2131034342;
			public const int DialogPushNotificationNotAckUnread = 2131034339;
			public const int DialogPushNotificationNotReady = 2131034273;
			public const int DialogPushNotificationRead = 2131034333;
			public const int DialogPushNotificationRegistered = 2131034271;
			public const int DialogPushNotificationStoreDelete = 2131034330;
			public const int DialogPushNotificationUnregistered = 2131034272;
			public const int ErrorAlertTitle = 2131034138;
			public const int ErrorCertificateQuestion = 2131034242;
			public const int LabelPasswordText = 2131034151;
			public const int LabelRememberMeText = 2131034156;
			public const int LabelServerUrlText = 2131034155;
			public const int LabelUsernameText = 2131034149;
			public const int LastRefresh = 2131034192;
			public const int TalvevikBusConnectionStateTitle = 2131034193;
			public const int TalvevikInfoScreenTitle = 2131034162;
			public const int TalvevikPushNotesButtonEditText = 2131034161;
			public const int TalvevikPushNotesButtonText = 2131034160;
			public const int TalvevikStatusButtonText = 2131034158;
			public const int LoginLogoutButtonText = 2131034152;
			public const int LoginViewChangeUrl = 2131034221;
			public const int LogoutScreenTitle = 2131034217;
			public const int MacroButtonText = 2131034178;
			public const int MacroExecutedMessage = 2131034179;
			public const int MacroNotExecutedMessage = 2131034180;
			public const int MacroScreenTitle = 2131034148;
			public const int MacroTableFooter = 2131034182;
			public const int MacroTableHeader = 2131034181;
			public const int MenueButton_Back = 2131034254;
			public const int MonitoringActionDelete = 2131034321;
			public const int MonitoringActionDeleteUsedAction = 2131034322;
			public const int MonitoringActionDeregister = 2131034320;
			public const int MonitoringActionFromServerLoad = 2131034327;
			public const int MonitoringActionLoad = 2131034326;
			public const int MonitoringActionNameEdit = 2131034325;
			public const int MonitoringActionNew = 2131034324;
			public const int MonitoringActionSave = 2131034323;
			public const int MonitoringButtonEditText = 2131034159;
			public const int MonitoringButtonText = 2131034185;
			public const int MonitoringDescription = 2131034194;
			public const int MonitoringDetailsPushNotificationActionActionTitle = 2131034289;
			public const int MonitoringDetailsPushNotificationActionAddActionName = 2131034294;
			public const int MonitoringDetailsPushNotificationActionAddActionNameTitle = 2131034293;
			public const int MonitoringDetailsPushNotificationActionOpenTableau = 2131034298;
			public const int MonitoringDetailsPushNotificationActionOpenUrl = 2131034299;
			public const int MonitoringDetailsPushNotificationActionOpenUrlHeader = 2131034308;
			public const int MonitoringDetailsPushNotificationActionOpenUrlHint = 2131034309;
			public const int MonitoringDetailsPushNotificationActionOpenUrlScreenTitle = 2131034307;
			public const int MonitoringDetailsPushNotificationActionOpenView = 2131034297;
			public const int MonitoringDetailsPushNotificationActionOpenViewFunctions = 2131034300;
			public const int MonitoringDetailsPushNotificationActionOpenViewTalvevikStatus = 2131034301;
			public const int MonitoringDetailsPushNotificationActionOpenViewMacro = 2131034302;
			public const int MonitoringDetailsPushNotificationActionOpenViewMonitoring = 2131034304;
			public const int MonitoringDetailsPushNotificationActionOpenViewTableaubrowser = 2131034305;
			public const int MonitoringDetailsPushNotificationActionOpenViewTimer = 2131034303;
			public const int MonitoringDetailsPushNotificationActionPriorityChangeHeader = 2131034306;
			public const int MonitoringDetailsPushNotificationActionPriorityInfo = 2131034295;
			public const int MonitoringDetailsPushNotificationActionPriorityScreenTitle = 2131034287;
			public const int MonitoringDetailsPushNotificationActionPriorityWarn = 2131034296;
			public const int MonitoringDetailsPushNotificationActionScreenTitle = 2131034288;
			public const int MonitoringDetailsPushNotificationActionTableCellNoAction = 2131034290;
			public const int MonitoringDetailsPushNotificationActionTableFooter = 2131034292;
			public const int MonitoringDetailsPushNotificationActionTableHeader = 2131034291;
			public const int MonitoringDetailsPushNotificationMessageHeader = 2131034311;
			public const int MonitoringDetailsPushNotificationMessageHint = 2131034312;
			public const int MonitoringDetailsPushNotificationMessageScreenTitle = 2131034310;
			public const int MonitoringDetailsPushNotificationNoAction = 2131034318;
			public const int MonitoringDetailsPushNotificationNoMessage = 2131034317;
			public const int MonitoringDetailsPushNotificationReceivedRemoteNotificationHeader = 2131034319;
			public const int MonitoringDetailsPushNotificationRingtoneHeader = 2131034314;
			public const int MonitoringDetailsPushNotificationRingtoneScreenTitle = 2131034313;
			public const int MonitoringDetailsPushNotificationRingtoneVolumeHeader = 2131034315;
			public const int MonitoringDetailsPushNotificationTableMessageHeader = 2131034285;
			public const int MonitoringDetailsPushNotificationTablePriorityHeader = 2131034284;
			public const int MonitoringDetailsPushNotificationTableSoundprofileHeader = 2131034286;
			public const int MonitoringDetailsPushNotificationVibrationHeader = 2131034316;
			public const int MonitoringDetailsSoundFooter = 2131034350;
			public const int MonitoringDetailsSoundHeader = 2131034349;
			public const int MonitoringDetailsTitle = 2131034207;
			public const int MonitoringEnableDisableError = 2131034206;
			public const int MonitoringEvent = 2131034183;
			public const int MonitoringEventEditName = 2131034256;
			public const int MonitoringEventEnableDisableError = 2131034184;
			public const int MonitoringEventsFooter = 2131034187;
			public const int MonitoringEventsHeader = 2131034186;
			public const int MonitoringPushNotificationActionNotRegisterAlertText = 2131034274;
			public const int MonitoringPushNotificationDeviceNotification = 2131034266;
			public const int MonitoringPushNotificationEditScreenTitle = 2131034283;
			public const int MonitoringPushNotificationSetupLoadAlertAuto = 2131034277;
			public const int MonitoringPushNotificationSetupLoadAlertDeregister = 2131034279;
			public const int MonitoringPushNotificationSetupLoadAlertManuell = 2131034278;
			public const int MonitoringPushNotificationSetupLoadAlertTitle = 2131034276;
			public const int MonitoringPushNotificationSetupScreenTitle = 2131034280;
			public const int MonitoringPushNotificationSetupTableFooter = 2131034282;
			public const int MonitoringPushNotificationSetupTableHeader = 2131034281;
			public const int MonitoringPushNotificationsEnableDisable = 2131034196;
			public const int MonitoringPushNotificationsNotSupportedYet = 2131034195;
			public const int MonitoringScreenTitle = 2131034163;
			public const int MonitoringSetup = 2131034275;
			public const int NoQuickTableausAlertText = 2131034234;
			public const int NoQuickTableausAlertTitle = 2131034233;
			public const int NoTimerTimes = 2131034176;
			public const int OpenTableauError = 2131034230;
			public const int OpenWebSiteError = 2131034231;
			public const int OperationNotSupportedByServer = 2131034239;
			public const int PopUpItemPushNotificationAllDeselect = 2131034345;
			public const int PopUpItemPushNotificationAllSelect = 2131034344;
			public const int ProgressDialogClearAndLogout = 2131034262;
			public const int ProgressDialogLogin = 2131034258;
			public const int ProgressDialogLogout = 2131034261;
			public const int ProgressDialogQuick = 2131034263;
			public const int ProgressDialogUrl = 2131034257;
			public const int ProgressDialogWebService = 2131034264;
			public const int ProgressDialogWebview = 2131034259;
			public const int ProgressDialogWebviewUrl = 2131034260;
			public const int PushNotificationHeaderRegistered = 2131034268;
			public const int PushNotificationHeaderUnregistered = 2131034269;
			public const int PushNotificationReceivedFailed = 2131034267;
			public const int PushNotificationUnregistered = 2131034270;
			public const int QuickButtonAddText = 2131034213;
			public const int QuickButtonClearAll = 2131034215;
			public const int QuickButtonText = 2131034212;
			public const int QuickButtonX = 2131034214;
			public const int QuickTableausButtonText = 2131034216;
			public const int RequestTimeout = 2131034146;
			public const int SettingsAboutLabel = 2131034226;
			public const int SettingsAboutText = 2131034227;
			public const int SettingsClearAlertText = 2131034228;
			public const int SettingsClearLogoutButtonText = 2131034225;
			public const int SubmitFailedConnection = 2131034232;
			public const int TabActionPushNotificationNotAckSelected = 2131034336;
			public const int TableViewPushNotificationNotAckFooter = 2131034348;
			public const int TableViewPushNotificationNotAckHeader = 2131034347;
			public const int TableViewPushNotificationNotAckSelectAll = 2131034346;
			public const int TableViewTimerFooter = 2131034168;
			public const int TableViewTimerHeader = 2131034167;
			public const int TextFieldPasswordPlaceholder = 2131034153;
			public const int TextFieldPasswordVisable = 2131034154;
			public const int TextFieldUsernamePlaceholder = 2131034150;
			public const int Timer = 2131034173;
			public const int TimerActive = 2131034170;
			public const int TimerButtonText = 2131034169;
			public const int TimerDetailsTitle = 2131034188;
			public const int TimerEnableDisableError = 2131034177;
			public const int TimerNotActive = 2131034171;
			public const int TimerScreenTitle = 2131034147;
			public const int TimerTime = 2131034174;
			public const int TimerTimes = 2131034175;
			public const int TimerTimesEditName = 2131034255;
			public const int TimerTimesSaveNotificationTitle = 2131034189;
			public const int TimerTimesTableFooter = 2131034165;
			public const int TimerTimesTableHeader = 2131034164;
			public const int TimerTimesTime = 2131034172;
			public const int TimerTimesUnknownErrorOccuredMessage = 2131034190;
			public const int Toast_App_Exit = 2131034253;
			public const int UnknownServerCertificate = 2131034240;
			public const int UrlConnectionSucceeded = 2131034222;
			public const int UrlConnectionUnknownError = 2131034224;
			public const int UrlHeaderLabelText = 2131034202;
			public const int UrlHintLabelText = 2131034203;
			public const int UrlIsEmpty = 2131034223;
			public const int UrlOKButtonTextApply = 2131034204;
			public const int UrlOKButtonTextTest = 2131034205;
			public const int UrlViewUseDemo = 2131034229;
			public const int ViewBrowserTitle = 2131034219;
			public const int ViewBrowserTitleQuickConfig = 2131034220;
			public const int ViewTalvevikJalratixFunctionsTitle = 2131034218;
			public const int WarningAlertTitle = 2131034139;
			public const int WebViewBackButtonText = 2131034210;
			public const int WebViewLoadTimeout = 2131034245;
			public const int WebViewReceivedError = 2131034211;
			public const int Widget_Name = 2131034252;
			public const int common_google_play_services_enable_button = 2131034120;
			public const int common_google_play_services_enable_text = 2131034121;
			public const int common_google_play_services_enable_title = 2131034122;
			public const int common_google_play_services_install_button = 2131034123;
			public const int common_google_play_services_install_text = 2131034124;
			public const int common_google_play_services_install_title = 2131034125;
			public const int common_google_play_services_notification_ticker = 2131034126;
			public const int common_google_play_services_unknown_issue = 2131034119;
			public const int common_google_play_services_unsupported_text = 2131034127;
			public const int common_google_play_services_update_button = 2131034128;
			public const int common_google_play_services_update_text = 2131034129;
			public const int common_google_play_services_update_title = 2131034130;
			public const int common_google_play_services_updating_text = 2131034131;
			public const int common_google_play_services_wear_update_text = 2131034132;
			public const int common_open_on_phone = 2131034133;
			public const int common_signin_button_text = 2131034134;
			public const int common_signin_button_text_long = 2131034135;
			/// <summary>
			/// The google and firebase names in this block hold only resource IDs between
			/// 2131034112 and 2131034118. Their string contents are not part of this class and are
			/// read only when resolved at run time.
			/// </summary>
			public const int default_web_client_id = 2131034114;
			public const int fcm_fallback_notification_channel_label = 2131034136;
			public const int firebase_database_url = 2131034115;
			public const int gcm_defaultSenderId = 2131034112;
			public const int google_api_key = 2131034116;
			public const int google_app_id = 2131034113;
			public const int google_crash_reporting_api_key = 2131034117;
			public const int google_storage_bucket = 2131034118;
			public const int status_bar_notification_info_overflow = 2131034137;
			/// <summary>
			/// As in Id, the entries from action_monitoring_setup onward rise by one per field,
			/// from 2131034351 to 2131034531. Those above are grouped by name, with values between
			/// 2131034112 and 2131034350.
			/// </summary>
			public const int action_monitoring_setup = 2131034351;
			public const int action_monitoringDetails = 2131034352;
			public const int action_show_password = 2131034353;
			public const int actionsettings_error_message = 2131034354;
			public const int actionsettings_error_title = 2131034355;
			public const int actionsettings_pushnoterror_title = 2131034356;
			public const int actionsettingstitel = 2131034357;
			public const int alert_confirm = 2131034358;
			public const int alert_edit = 2131034359;
			public const int alert_error = 2131034360;
			public const int alert_message_could_not_process_web_service_because_this_exception_occured = 2131034361;
			public const int alert_no_site_selected = 2131034362;
			public const int alert_ok = 2131034363;
			public const int AppMonitoringAction = 2131034364;
			public const int AppMonitoringActionNone = 2131034365;
			public const int AppMonitoringActionOpenView = 2131034366;
			public const int AppMonitoringActionOpenViewTableau = 2131034367;
			public const int AppMonitoringActionOpenViewUrl = 2131034368;
			public const int attention = 2131034369;
			public const int buttonCancel = 2131034370;
			public const int buttonDelete = 2131034371;
			public const int buttonNegative = 2131034372;
			public const int buttonPositiv = 2131034373;
			public const int ButtonTitle_Cancel = 2131034374;
			public const int ButtonTitle_OK = 2131034375;
			/// <summary>
			/// Several near synonyms exist, such as Cancel, buttonCancel, ButtonTitle_Cancel,
			/// dialog_button_cancel, GENERAL_BUTTON_CANCEL and view_controller_monitoring_cancel.
			/// Each is its own resource with its own value, so changing one text leaves the others
			/// unchanged.
			/// </summary>
			public const int Cancel = 2131034376;
			public const int Common_Error = 2131034377;
			public const int Common_Error_Title = 2131034378;
			public const int Common_Error_Webserver = 2131034379;
			public const int Common_Okay = 2131034380;
			public const int Common_WaitMessage = 2131034381;
			public const int confirmExit = 2131034382;
			public const int DataServiceLayer_ConnectFailure = 2131034383;
			public const int DataServiceLayer_FailedLogin = 2131034384;
			public const int DataServiceLayer_NameResolutionFailure = 2131034385;
			public const int DataServiceLayer_NoNetworkOnline = 2131034386;
			public const int DataServiceLayer_SendFailure = 2131034387;
			public const int dialog_button_cancel = 2131034388;
			public const int dialog_button_ok = 2131034389;
			public const int dialog_caption_caution = 2131034390;
			public const int dialog_caption_information = 2131034391;
			public const int dialog_connection_failed_message = 2131034392;
			public const int dialog_connection_failed_title = 2131034393;
			public const int dialog_connection_solution = 2131034394;
			public const int dialog_errorservice = 2131034395;
			public const int dialog_ok = 2131034396;
			public const int Edit = 2131034397;
			public const int Error_ResultCouldNotBeLoaded = 2131034398;
			public const int EVENTDETAILS_BUTTON_PR_HIGH = 2131034399;
			public const int Failed = 2131034400;
			public const int FailedUpdateTimer = 2131034401;
			public const int GENERAL_BUTTON_CANCEL = 2131034402;
			public const int GENERAL_BUTTON_OK = 2131034403;
			public const int GENERAL_MESSAGE_ERROR = 2131034404;
			public const int general_off = 2131034405;
			public const int general_on = 2131034406;
			public const int GENERAL_TITLE_ERROR = 2131034407;
			public const int GENERAL_VALUE_NOTABLUEROLE = 2131034408;
			public const int info = 2131034409;
			public const int JumpTo_Title = 2131034410;
			public const int label_login = 2131034411;
			public const int label_password = 2131034412;
			public const int lcmMonitoringDetailsSound_Title = 2131034413;
			public const int lcmMonitoringDetailsSoundChange_Footer = 2131034414;
			public const int lcmMonitoringDetailsSoundChange_JALRATIXSoundsHeader = 2131034415;
			public const int lcmMonitoringDetailsSoundChange_Title = 2131034416;
			public const int lcnstatus_header = 2131034417;
			public const int lcnstatus_last_refresh = 2131034418;
			public const int loginProgress = 2131034419;
			public const int ManagedObjectTitle_Function = 2131034420;
			public const int ManagedObjectTitle_HBrowser = 2131034421;
			public const int ManagedObjectTitle_Macro = 2131034422;
			public const int ManagedObjectTitle_Monitoring = 2131034423;
			public const int ManagedObjectTitle_Timer = 2131034424;
			public const int Monitoring_DetailsOpenUrl = 2131034425;
			public const int Monitoring_DetailsOpenViewAdministration = 2131034426;
			public const int Monitoring_DetailsOpenViewMacros = 2131034427;
			public const int Monitoring_DetailsOpenViewMonitoring = 2131034428;
			public const int Monitoring_DetailsOpenViewTableaus = 2131034429;
			public const int Monitoring_DetailsOpenViewTalvevikStatus = 2131034430;
			public const int Monitoring_DetailsOpenViewTimer = 2131034431;
			public const int MonitoringActionNone = 2131034432;
			public const int monitoringActions = 2131034433;
			public const int monitoringActions2 = 2131034434;
			public const int MonitoringActionSection = 2131034435;
			public const int monitoringAgentTotalCount = 2131034436;
			public const int monitoringCurrentlyRunning = 2131034437;
			public const int monitoringDelete = 2131034438;
			public const int monitoringDelete2 = 2131034439;
			public const int monitoringDialogRename = 2131034440;
			public const int monitoringEditNoticeMSG = 2131034441;
			public const int monitoringMonitoring = 2131034442;
			public const int monitoringMonitoringNoticeMSG = 2131034443;
			public const int monitoringRename = 2131034444;
			public const int Note = 2131034445;
			public const int NoTimerExistForID = 2131034446;
			public const int NTViewController_DialogMessage_No_Demo_Server = 2131034447;
			public const int OK = 2131034448;
			public const int pleaseWait = 2131034449;
			public const int push_no_service = 2131034450;
			public const int push_registering = 2131034451;
			public const int push_registering_error = 2131034452;
			public const int push_registering_failed_message = 2131034453;
			public const int pushnote_monitoring_aktivatemessage = 2131034454;
			public const int pushnote_monitoring_delete = 2131034455;
			public const int pushnote_monitoring_nooption = 2131034456;
			public const int pushnote_monitoring_pushnotecounter = 2131034457;
			public const int pushnote_monitoring_server = 2131034458;
			public const int pushnote_monitoring_textahout = 2131034459;
			public const int pushnote_monitoring_textspcialevents = 2131034460;
			public const int pushnote_surtitel = 2131034461;
			public const int selection = 2131034462;
			public const int SetTimerName = 2131034463;
			public const int storeActionDeleteError = 2131034464;
			public const int tableau_quick_menue_message = 2131034465;
			public const int tableau_quick_menue_message_no_quick_f = 2131034466;
			public const int tableau_quick_menue_message_title = 2131034467;
			public const int TABLEAUUTIL_BUTTON_BTOPER = 2131034468;
			public const int TABLEAUUTIL_BUTTON_ERASEALLQT = 2131034469;
			public const int TABLEAUUTIL_BUTTON_REPLACEPOSX = 2131034470;
			public const int TABLEAUUTIL_MESSAGE_NOQUICKT = 2131034471;
			public const int TABLEAUUTIL_MESSAGE_NOQUICKTX = 2131034472;
			public const int TABLEAUUTIL_TEXTINFO_SELECTT = 2131034473;
			public const int TABLEAUUTIL_TITLE_CONFIGACTION = 2131034474;
			public const int TABLEAUUTIL_TITLE_CONFIGQUICK = 2131034475;
			public const int TABLEAUUTIL_TITLE_MESSAGEQUICK = 2131034476;
			public const int TalvevikTab_Configuration = 2131034477;
			public const int target_page_noalert = 2131034478;
			public const int TextView_Button_Save = 2131034479;
			public const int TextView_Button_Start = 2131034480;
			public const int Timer_Footer = 2131034481;
			public const int Timer_Header = 2131034482;
			public const int Timer_No_Times_Text = 2131034483;
			public const int Timer_Title = 2131034484;
			public const int TimerCouldNotBeUpdated = 2131034485;
			public const int TimerDetailFoot = 2131034486;
			public const int TimerDetailHeader = 2131034487;
			public const int TimerDisabled = 2131034488;
			public const int TimerEnabled = 2131034489;
			public const int Timerstringlocation = 2131034490;
			public const int TimerUpdateFailed = 2131034491;
			public const int title_activity_monitoring_lcnstatus = 2131034492;
			public const int Title_LinkTALVEVIKStatus = 2131034493;
			public const int TryLater = 2131034494;
			public const int view_controller_monitoring_action_priority = 2131034495;
			public const int view_controller_monitoring_actionmessage = 2131034496;
			public const int view_controller_monitoring_actionname = 2131034497;
			public const int view_controller_monitoring_actionsound = 2131034498;
			public const int view_controller_monitoring_addMonitoringevent = 2131034499;
			public const int view_controller_monitoring_cancel = 2131034500;
			public const int view_controller_monitoring_choose = 2131034501;
			public const int view_controller_monitoring_edit_name = 2131034502;
			public const int view_controller_monitoring_heading_edit = 2131034503;
			public const int view_controller_monitoring_id = 2131034504;
			public const int view_controller_monitoring_load_action = 2131034505;
			public const int view_controller_monitoring_load_actions = 2131034506;
			public const int view_controller_monitoring_monitoringaction_open = 2131034507;
			public const int view_controller_monitoring_name = 2131034508;
			public const int view_controller_monitoring_new_action = 2131034509;
			public const int view_controller_monitoring_no = 2131034510;
			public const int view_controller_monitoring_noload = 2131034511;
			public const int view_controller_monitoring_noname = 2131034512;
			public const int view_controller_monitoring_prior_opentabledepict = 2131034513;
			public const int view_controller_monitoring_prior_openurl = 2131034514;
			public const int view_controller_monitoring_prior_openview = 2131034515;
			public const int view_controller_monitoring_save = 2131034516;
			public const int view_controller_monitoring_trash = 2131034517;
			public const int view_controller_monitoring_trashtext = 2131034518;
			public const int view_controller_monitoring_void_cancel = 2131034519;
			public const int view_controller_monitoring_void_httperror = 2131034520;
			public const int view_controller_monitoring_void_sendconfigerror = 2131034521;
			public const int view_controller_monitoring_yes = 2131034522;
			public const int ViewController_Url_ButtonChangeUrl = 2131034523;
			public const int ViewController_Url_CheckConnection = 2131034524;
			public const int ViewController_Url_Connection_Success = 2131034525;
			public const int ViewController_Url_Title = 2131034526;
			public const int ViewController_Url_WrongServeAdress = 2131034527;
			public const int ViewInfo_ConnectionSecurity = 2131034528;
			public const int ViewInfo_Title = 2131034529;
			public const int Wait = 2131034530;
			public const int LogoutQuestion = 2131034531;
			
			/// <summary>
			/// Does not run when a string ID above is read, since each of those reads compiles to a
			/// literal int.
			/// </summary>
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		/// <summary>
		/// Holds style resource IDs, applied as a view's style or an activity's theme.
		/// </summary>
		public class Style {
			
			/// <summary>
			/// The 32 values cover 2131230720 to 2131230751 with none missing and none repeated,
			/// while declaration follows name groups rather than value order.
			/// </summary>
			public const int BulletPoint = 2131230737;
			public const int CustomTheme = 2131230735;
			public const int CustomWindowTitleBackgroundTALVEVIK = 2131230734;
			public const int Seperator = 2131230743;
			public const int Text = 2131230738;
			public const int Text_Definition = 2131230742;
			public const int Text_Loading = 2131230739;
			public const int Text_WordTitle = 2131230740;
			public const int Text_WordType = 2131230741;
			public const int TextAppearance_Compat_Notification = 2131230726;
			public const int TextAppearance_Compat_Notification_Info = 2131230727;
			public const int TextAppearance_Compat_Notification_Info_Media = 2131230720;
			public const int TextAppearance_Compat_Notification_Line2 = 2131230732;
			public const int TextAppearance_Compat_Notification_Line2_Media = 2131230724;
			public const int TextAppearance_Compat_Notification_Media = 2131230721;
			public const int TextAppearance_Compat_Notification_Time = 2131230728;
			public const int TextAppearance_Compat_Notification_Time_Media = 2131230722;
			public const int TextAppearance_Compat_Notification_Title = 2131230729;
			public const int TextAppearance_Compat_Notification_Title_Media = 2131230723;
			/// <summary>
			/// Size and color words in names such as Text_14_White or Text_18B_Yellow are part of
			/// the identifier. This class holds only the ID, and the text size and color come from
			/// the style resource it names.
			/// </summary>
			public const int Text_14_White = 2131230749;
			public const int Text_16B_White = 2131230746;
			public const int Text_18B_White = 2131230747;
			public const int Text_18B_Yellow = 2131230745;
			public const int Text_18_Yellow = 2131230744;
			public const int Text_20B_White = 2131230748;
			public const int Text_Color_Green = 2131230751;
			public const int Text_Color_Red = 2131230750;
			public const int Theme_NoTitleBar = 2131230733;
			public const int Widget_Compat_NotificationActionContainer = 2131230730;
			public const int Widget_Compat_NotificationActionText = 2131230731;
			public const int Widget_Support_CoordinatorLayout = 2131230725;
			public const int WidgetBackground = 2131230736;
			
			/// <summary>
			/// Runs only on type initialization that does not come from reading a const.
			/// </summary>
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		/// <summary>
		/// Holds IDs of XML resources: network_security_config (2130968576) and widgetsmal
		/// (2130968577). Each ID names a whole file, and reading its content needs a run-time
		/// lookup, such as a parser obtained from Resources.
		/// </summary>
		public class Xml {
			
			public const int network_security_config = 2130968576;
			public const int widgetsmal = 2130968577;
			
			/// <summary>
			/// Same pattern as the other kind classes: the two IDs above are inlined into callers,
			/// so this runs only on other initialization.
			/// </summary>
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
		
		/// <summary>
		/// Holds attribute sets: each is an int array of attribute IDs with one index constant per
		/// element. Unlike every other class in Resource, it has static members that are not
		/// constants. The first read of any array runs the field initializers and then the static
		/// constructor, while reading only the index constants does neither.
		/// </summary>
		public class Styleable {
			
			/// <summary>
			/// Three IDs in ascending order. Two smaller IDs match no field in Attribute, and
			/// Attribute.alpha (2130771983) comes last. Every array in this class is sorted
			/// ascending, and each index constant names a position in that order. The array is one
			/// shared, writable instance, so any element written into it is seen by every later
			/// reader.
			/// </summary>
			public static int[] ColorStateListItem = new int[] {
					16843173,
					16843551,
					2130771983};
			
			/// <summary>
			/// Index constants name positions, not IDs. ColorStateListItem_android_color is 0, so
			/// ColorStateListItem[0] is 16843173.
			/// </summary>
			public const int ColorStateListItem_android_color = 0;
			
			public const int ColorStateListItem_android_alpha = 1;
			
			/// <summary>
			/// ColorStateListItem_alpha is 2, and ColorStateListItem[2] is 2130771983, equal to
			/// Attribute.alpha. Values read back for this set come from index 2 for that attribute,
			/// while index 1 holds the one named android_alpha.
			/// </summary>
			public const int ColorStateListItem_alpha = 2;
			
			/// <summary>
			/// Two elements: Attribute.keylines (2130771975) and then Attribute.statusBarBackground
			/// (2130771976). The index constants 0 and 1 below follow that order.
			/// </summary>
			public static int[] CoordinatorLayout = new int[] {
					2130771975,
					2130771976};
			
			public const int CoordinatorLayout_keylines = 0;
			
			public const int CoordinatorLayout_statusBarBackground = 1;
			
			/// <summary>
			/// Seven elements. Position 0 holds one smaller ID that matches no field of Attribute,
			/// followed by the six layout_ attributes in value order, 2130771977 to 2130771982.
			/// layout_behavior has the smallest of the six values and sits at 1, ahead of
			/// layout_anchor at 2, although anchor sorts first by name.
			/// </summary>
			public static int[] CoordinatorLayout_Layout = new int[] {
					16842931,
					2130771977,
					2130771978,
					2130771979,
					2130771980,
					2130771981,
					2130771982};
			
			public const int CoordinatorLayout_Layout_android_layout_gravity = 0;
			
			public const int CoordinatorLayout_Layout_layout_behavior = 1;
			
			public const int CoordinatorLayout_Layout_layout_anchor = 2;
			
			public const int CoordinatorLayout_Layout_layout_keyline = 3;
			
			/// <summary>
			/// CoordinatorLayout_Layout_layout_anchorGravity is 4, and CoordinatorLayout_Layout[4]
			/// is 2130771980, the value of Attribute.layout_anchorGravity. Inserting an element
			/// anywhere but the end would shift every later position, so these index constants must
			/// be renumbered together with the array.
			/// </summary>
			public const int CoordinatorLayout_Layout_layout_anchorGravity = 4;
			
			public const int CoordinatorLayout_Layout_layout_insetEdge = 5;
			
			public const int CoordinatorLayout_Layout_layout_dodgeInsetEdges = 6;
			
			/// <summary>
			/// Eleven elements from 2130771995 to 2130772005, all from Attribute and in ascending
			/// order. Positions run from badgeTextColor at 0 to badgeTarget at 10.
			/// </summary>
			public static int[] CustomBadgeView = new int[] {
					2130771995,
					2130771996,
					2130771997,
					2130771998,
					2130771999,
					2130772000,
					2130772001,
					2130772002,
					2130772003,
					2130772004,
					2130772005};
			
			public const int CustomBadgeView_badgeTextColor = 0;
			
			public const int CustomBadgeView_badgeBackgroundColor = 1;
			
			public const int CustomBadgeView_badgeWithBorder = 2;
			
			public const int CustomBadgeView_badgeBorderColor = 3;
			
			public const int CustomBadgeView_badgeBackgroundWithShining = 4;
			
			/// <summary>
			/// CustomBadgeView_badgeScaleFactor is 5, and CustomBadgeView[5] is 2130772000, the
			/// value of Attribute.badgeScaleFactor. The index follows the ID, so badgeScaleFactor
			/// (5) comes before badgePosition (6), though position sorts first by name.
			/// </summary>
			public const int CustomBadgeView_badgeScaleFactor = 5;
			
			public const int CustomBadgeView_badgePosition = 6;
			
			public const int CustomBadgeView_badgeMargin = 7;
			
			public const int CustomBadgeView_badgeMargin_horizontal = 8;
			
			public const int CustomBadgeView_badgeMargin_vertical = 9;
			
			/// <summary>
			/// badgeTarget at 10 is the last valid index. With 11 elements, an index of 11 would
			/// fall outside the array.
			/// </summary>
			public const int CustomBadgeView_badgeTarget = 10;
			
			/// <summary>
			/// Six fontProvider IDs from 2130771984 to 2130771989, at positions 0 to 5 in value
			/// order: authority, package, query, certs, fetch strategy and fetch timeout.
			/// </summary>
			public static int[] FontFamily = new int[] {
					2130771984,
					2130771985,
					2130771986,
					2130771987,
					2130771988,
					2130771989};
			
			public const int FontFamily_fontProviderAuthority = 0;
			
			public const int FontFamily_fontProviderPackage = 1;
			
			public const int FontFamily_fontProviderQuery = 2;
			
			/// <summary>
			/// FontFamily_fontProviderCerts is 3, and FontFamily[3] is 2130771987, the value of
			/// Attribute.fontProviderCerts.
			/// </summary>
			public const int FontFamily_fontProviderCerts = 3;
			
			public const int FontFamily_fontProviderFetchStrategy = 4;
			
			public const int FontFamily_fontProviderFetchTimeout = 5;
			
			/// <summary>
			/// Ten elements in two runs. Positions 0 to 4 hold five smaller IDs that match no field
			/// of Attribute, and positions 5 to 9 hold Attribute's fontStyle, font, fontWeight,
			/// fontVariationSettings and ttcIndex (2130771990 to 2130771994). Names come in pairs,
			/// so FontFamilyFont_android_fontWeight (1) and FontFamilyFont_fontWeight (7) are
			/// different positions holding different IDs.
			/// </summary>
			public static int[] FontFamilyFont = new int[] {
					16844082,
					16844083,
					16844095,
					16844143,
					16844144,
					2130771990,
					2130771991,
					2130771992,
					2130771993,
					2130771994};
			
			public const int FontFamilyFont_android_font = 0;
			
			public const int FontFamilyFont_android_fontWeight = 1;
			
			public const int FontFamilyFont_android_fontStyle = 2;
			
			public const int FontFamilyFont_android_ttcIndex = 3;
			
			public const int FontFamilyFont_android_fontVariationSettings = 4;
			
			/// <summary>
			/// FontFamilyFont_fontStyle is 5, the first position of the second run, and
			/// FontFamilyFont[5] is 2130771990, the value of Attribute.fontStyle. fontStyle comes
			/// before font (6) because its ID is smaller, even though font sorts first by name.
			/// </summary>
			public const int FontFamilyFont_fontStyle = 5;
			
			public const int FontFamilyFont_font = 6;
			
			public const int FontFamilyFont_fontWeight = 7;
			
			public const int FontFamilyFont_fontVariationSettings = 8;
			
			public const int FontFamilyFont_ttcIndex = 9;
			
			/// <summary>
			/// Twelve elements, none of them in Attribute, with indexes 0 to 11 in ascending value
			/// order. That is why GradientColor_android_centerColor (16843275) sits at 7, after
			/// tileMode (16843265) at 6, rather than next to startColor and endColor.
			/// </summary>
			public static int[] GradientColor = new int[] {
					16843165,
					16843166,
					16843169,
					16843170,
					16843171,
					16843172,
					16843265,
					16843275,
					16844048,
					16844049,
					16844050,
					16844051};
			
			public const int GradientColor_android_startColor = 0;
			
			public const int GradientColor_android_endColor = 1;
			
			public const int GradientColor_android_type = 2;
			
			public const int GradientColor_android_centerX = 3;
			
			public const int GradientColor_android_centerY = 4;
			
			public const int GradientColor_android_gradientRadius = 5;
			
			public const int GradientColor_android_tileMode = 6;
			
			public const int GradientColor_android_centerColor = 7;
			
			public const int GradientColor_android_startX = 8;
			
			public const int GradientColor_android_startY = 9;
			
			public const int GradientColor_android_endX = 10;
			
			/// <summary>
			/// GradientColor_android_endY is 11, the last index, and GradientColor[11] is 16844051.
			/// </summary>
			public const int GradientColor_android_endY = 11;
			
			/// <summary>
			/// Two elements. Position 0 holds 16843173, the same ID as position 0 of
			/// ColorStateListItem, so both sets use index 0 for android_color. Their second
			/// elements differ: 16844052 here and 16843551 there.
			/// </summary>
			public static int[] GradientColorItem = new int[] {
					16843173,
					16844052};
			
			public const int GradientColorItem_android_color = 0;
			
			public const int GradientColorItem_android_offset = 1;
			
			/// <summary>
			/// Three elements from 2130771968 to 2130771970, all in Attribute:
			/// imageAspectRatioAdjust, imageAspectRatio and circleCrop at positions 0, 1 and 2.
			/// </summary>
			public static int[] LoadingImageView = new int[] {
					2130771968,
					2130771969,
					2130771970};
			
			public const int LoadingImageView_imageAspectRatioAdjust = 0;
			
			/// <summary>
			/// LoadingImageView_imageAspectRatio is 1, and LoadingImageView[1] is 2130771969, the
			/// value of Attribute.imageAspectRatio.
			/// </summary>
			public const int LoadingImageView_imageAspectRatio = 1;
			
			public const int LoadingImageView_circleCrop = 2;
			
			/// <summary>
			/// Three elements from 2130771971 to 2130771973 at positions 0 to 2, matching the
			/// Attribute fields buttonSize, colorScheme and scopeUris.
			/// </summary>
			public static int[] SignInButton = new int[] {
					2130771971,
					2130771972,
					2130771973};
			
			public const int SignInButton_buttonSize = 0;
			
			public const int SignInButton_colorScheme = 1;
			
			/// <summary>
			/// SignInButton_scopeUris is 2, and SignInButton[2] is 2130771973, equal to
			/// Attribute.scopeUris. That field is declared far from buttonSize and colorScheme in
			/// Attribute's name order.
			/// </summary>
			public const int SignInButton_scopeUris = 2;
			
			/// <summary>
			/// Unlike the static constructors of the other nested classes, this one runs in
			/// ordinary use, because the first read of any array field triggers it. C# runs the
			/// field initializers first, in declaration order, so all ten arrays are already built
			/// when UpdateIdValues is called here.
			/// </summary>
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private, so the arrays and index constants are reached only through the class name,
			/// as in Resource.Styleable.CustomBadgeView.
			/// </summary>
			private Styleable() {
			}
		}
	}
}
