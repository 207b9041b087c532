#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesignerAttribute("BrasaRex.Droid.Resource", IsApplication=true)]

namespace BrasaRex.Droid {
	
	
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		public partial class Color {
			
			// aapt resource value: 0x7f050000
			public const int gray = 2131034112;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f070160
			public const int icon = 2131165536;
			
			// aapt resource value: 0x7f070161
			public const int icon_noti_hd = 2131165537;
			
			// aapt resource value: 0x7f07017e
			public const int pin_atm = 2131165566;
			
			// aapt resource value: 0x7f07017f
			public const int pin_branch = 2131165567;
			
			// aapt resource value: 0x7f070180
			public const int pin_branch_autoloan = 2131165568;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f0a0000
			public const int fingerprint_btn_Cancel = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public const int fingerprint_status = 2131361793;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f0c0000
			public const int Tabbar = 2131492864;
			
			// aapt resource value: 0x7f0c0001
			public const int Toolbar = 2131492865;
			
			// aapt resource value: 0x7f0c0002
			public const int fingerprint_dialog = 2131492866;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Mipmap {
			
			// aapt resource value: 0x7f0d0000
			public const int ic_launcher = 2131558400;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f100000
			public const int LaunchTheme = 2131755008;
			
			// aapt resource value: 0x7f100001
			public const int MyTheme = 2131755009;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f0f0031
			public const int abc_action_bar_home_description = 2131689521;
			
			// aapt resource value: 0x7f0f0032
			public const int abc_action_bar_up_description = 2131689522;
			
			// aapt resource value: 0x7f0f0033
			public const int abc_action_menu_overflow_description = 2131689523;
			
			// aapt resource value: 0x7f0f0034
			public const int abc_action_mode_done = 2131689524;
			
			// aapt resource value: 0x7f0f0036
			public const int abc_activitychooserview_choose_application = 2131689526;
			
			// aapt resource value: 0x7f0f0035
			public const int abc_activity_chooser_view_see_all = 2131689525;
			
			// aapt resource value: 0x7f0f0037
			public const int abc_capital_off = 2131689527;
			
			// aapt resource value: 0x7f0f0038
			public const int abc_capital_on = 2131689528;
			
			// aapt resource value: 0x7f0f0039
			public const int abc_menu_alt_shortcut_label = 2131689529;
			
			// aapt resource value: 0x7f0f003a
			public const int abc_menu_ctrl_shortcut_label = 2131689530;
			
			// aapt resource value: 0x7f0f003b
			public const int abc_menu_delete_shortcut_label = 2131689531;
			
			// aapt resource value: 0x7f0f003c
			public const int abc_menu_enter_shortcut_label = 2131689532;
			
			// aapt resource value: 0x7f0f003d
			public const int abc_menu_function_shortcut_label = 2131689533;
			
			// aapt resource value: 0x7f0f003e
			public const int abc_menu_meta_shortcut_label = 2131689534;
			
			// aapt resource value: 0x7f0f003f
			public const int abc_menu_shift_shortcut_label = 2131689535;
			
			// aapt resource value: 0x7f0f0040
			public const int abc_menu_space_shortcut_label = 2131689536;
			
			// aapt resource value: 0x7f0f0041
			public const int abc_menu_sym_shortcut_label = 2131689537;
			
			// aapt resource value: 0x7f0f0042
			public const int abc_prepend_shortcut_label = 2131689538;
			
			// aapt resource value: 0x7f0f0044
			public const int abc_searchview_description_clear = 2131689540;
			
			// aapt resource value: 0x7f0f0045
			public const int abc_searchview_description_query = 2131689541;
			
			// aapt resource value: 0x7f0f0046
			public const int abc_searchview_description_search = 2131689542;
			
			// aapt resource value: 0x7f0f0047
			public const int abc_searchview_description_submit = 2131689543;
			
			// aapt resource value: 0x7f0f0048
			public const int abc_searchview_description_voice = 2131689544;
			
			// aapt resource value: 0x7f0f0043
			public const int abc_search_hint = 2131689539;
			
			// aapt resource value: 0x7f0f0049
			public const int abc_shareactionprovider_share_with = 2131689545;
			
			// aapt resource value: 0x7f0f004a
			public const int abc_shareactionprovider_share_with_application = 2131689546;
			
			// aapt resource value: 0x7f0f004b
			public const int abc_toolbar_collapse_description = 2131689547;
			
			// aapt resource value: 0x7f0f004c
			public const int action_settings = 2131689548;
			
			// aapt resource value: 0x7f0f0000
			public const int ActivationProgram = 2131689472;
			
			// aapt resource value: 0x7f0f004d
			public const int activation_success = 2131689549;
			
			// aapt resource value: 0x7f0f0050
			public const int appbar_scrolling_view_behavior = 2131689552;
			
			// aapt resource value: 0x7f0f0001
			public const int ApplicationName = 2131689473;
			
			// aapt resource value: 0x7f0f004e
			public const int app_id = 2131689550;
			
			// aapt resource value: 0x7f0f004f
			public const int app_name = 2131689551;
			
			// aapt resource value: 0x7f0f0051
			public const int authentication_failed_message = 2131689553;
			
			// aapt resource value: 0x7f0f0052
			public const int back = 2131689554;
			
			// aapt resource value: 0x7f0f0053
			public const int backLastDir = 2131689555;
			
			// aapt resource value: 0x7f0f0054
			public const int back_confirm = 2131689556;
			
			// aapt resource value: 0x7f0f0055
			public const int fenlarex_ocr_avoid = 2131689557;
			
			// aapt resource value: 0x7f0f0056
			public const int fenlarex_ocr_desr = 2131689558;
			
			// aapt resource value: 0x7f0f0057
			public const int fenlarex_ocr_photo = 2131689559;
			
			// aapt resource value: 0x7f0f0058
			public const int fenlarex_ocr_tip = 2131689560;
			
			// aapt resource value: 0x7f0f0059
			public const int fenlarex_ocr_title = 2131689561;
			
			// aapt resource value: 0x7f0f0002
			public const int Beijingsscard = 2131689474;
			
			// aapt resource value: 0x7f0f005a
			public const int bottom_sheet_behavior = 2131689562;
			
			// aapt resource value: 0x7f0f0005
			public const int California_driver_license = 2131689477;
			
			// aapt resource value: 0x7f0f005b
			public const int cancel = 2131689563;
			
			// aapt resource value: 0x7f0f005c
			public const int cancel_imei = 2131689564;
			
			// aapt resource value: 0x7f0f005d
			public const int cancel_success = 2131689565;
			
			// aapt resource value: 0x7f0f005e
			public const int cancel_title = 2131689566;
			
			// aapt resource value: 0x7f0f0003
			public const int CFSS_Card_Portrait_Page = 2131689475;
			
			// aapt resource value: 0x7f0f005f
			public const int character_counter_content_description = 2131689567;
			
			// aapt resource value: 0x7f0f0060
			public const int character_counter_pattern = 2131689568;
			
			// aapt resource value: 0x7f0f0061
			public const int china_driver = 2131689569;
			
			// aapt resource value: 0x7f0f0062
			public const int china_driver01 = 2131689570;
			
			// aapt resource value: 0x7f0f0063
			public const int china_driving_license = 2131689571;
			
			// aapt resource value: 0x7f0f0006
			public const int ChineseOfficer = 2131689478;
			
			// aapt resource value: 0x7f0f0064
			public const int chooseRecogType = 2131689572;
			
			// aapt resource value: 0x7f0f0066
			public const int chooserIdCardType = 2131689574;
			
			// aapt resource value: 0x7f0f0065
			public const int choose_picture = 2131689573;
			
			// aapt resource value: 0x7f0f0067
			public const int closeddetectLightspot = 2131689575;
			
			// aapt resource value: 0x7f0f0068
			public const int lorvezo_bestface_title = 2131689576;
			
			// aapt resource value: 0x7f0f0069
			public const int lorvezo_copy_modules = 2131689577;
			
			// aapt resource value: 0x7f0f006a
			public const int lorvezo_copy_modules_failed = 2131689578;
			
			// aapt resource value: 0x7f0f006b
			public const int lorvezo_faceserver_live = 2131689579;
			
			// aapt resource value: 0x7f0f006c
			public const int lorvezo_faceverifying = 2131689580;
			
			// aapt resource value: 0x7f0f006d
			public const int lorvezo_live_eye = 2131689581;
			
			// aapt resource value: 0x7f0f006e
			public const int lorvezo_live_headdown = 2131689582;
			
			// aapt resource value: 0x7f0f006f
			public const int lorvezo_live_headleft = 2131689583;
			
			// aapt resource value: 0x7f0f0070
			public const int lorvezo_live_headright = 2131689584;
			
			// aapt resource value: 0x7f0f0071
			public const int lorvezo_live_headup = 2131689585;
			
			// aapt resource value: 0x7f0f0072
			public const int lorvezo_live_mouth = 2131689586;
			
			// aapt resource value: 0x7f0f0073
			public const int lorvezo_live_title = 2131689587;
			
			// aapt resource value: 0x7f0f0074
			public const int lorvezo_start_dect = 2131689588;
			
			// aapt resource value: 0x7f0f0075
			public const int lorvezo_tip_eye_too_small = 2131689589;
			
			// aapt resource value: 0x7f0f0076
			public const int lorvezo_tip_face_shield = 2131689590;
			
			// aapt resource value: 0x7f0f0077
			public const int lorvezo_tip_glass = 2131689591;
			
			// aapt resource value: 0x7f0f0078
			public const int lorvezo_tip_himself = 2131689592;
			
			// aapt resource value: 0x7f0f0079
			public const int lorvezo_tip_light = 2131689593;
			
			// aapt resource value: 0x7f0f007a
			public const int lorvezo_tip_mouth_too_small = 2131689594;
			
			// aapt resource value: 0x7f0f007c
			public const int lorvezo_tip_not_center = 2131689596;
			
			// aapt resource value: 0x7f0f007d
			public const int lorvezo_tip_not_frontal = 2131689597;
			
			// aapt resource value: 0x7f0f007e
			public const int lorvezo_tip_not_stable = 2131689598;
			
			// aapt resource value: 0x7f0f007b
			public const int lorvezo_tip_no_face = 2131689595;
			
			// aapt resource value: 0x7f0f007f
			public const int lorvezo_tip_too_bright = 2131689599;
			
			// aapt resource value: 0x7f0f0080
			public const int lorvezo_tip_too_close = 2131689600;
			
			// aapt resource value: 0x7f0f0081
			public const int lorvezo_tip_too_dark = 2131689601;
			
			// aapt resource value: 0x7f0f0082
			public const int lorvezo_tip_too_far = 2131689602;
			
			// aapt resource value: 0x7f0f0083
			public const int common_google_play_services_enable_button = 2131689603;
			
			// aapt resource value: 0x7f0f0084
			public const int common_google_play_services_enable_text = 2131689604;
			
			// aapt resource value: 0x7f0f0085
			public const int common_google_play_services_enable_title = 2131689605;
			
			// aapt resource value: 0x7f0f0086
			public const int common_google_play_services_install_button = 2131689606;
			
			// aapt resource value: 0x7f0f0087
			public const int common_google_play_services_install_text = 2131689607;
			
			// aapt resource value: 0x7f0f0088
			public const int common_google_play_services_install_title = 2131689608;
			
			// aapt resource value: 0x7f0f0089
			public const int common_google_play_services_notification_channel_name = 2131689609;
			
			// aapt resource value: 0x7f0f008a
			public const int common_google_play_services_notification_ticker = 2131689610;
			
			// aapt resource value: 0x7f0f008b
			public const int common_google_play_services_unknown_issue = 2131689611;
			
			// aapt resource value: 0x7f0f008c
			public const int common_google_play_services_unsupported_text = 2131689612;
			
			// aapt resource value: 0x7f0f008d
			public const int common_google_play_services_update_button = 2131689613;
			
			// aapt resource value: 0x7f0f008e
			public const int common_google_play_services_update_text = 2131689614;
			
			// aapt resource value: 0x7f0f008f
			public const int common_google_play_services_update_title = 2131689615;
			
			// aapt resource value: 0x7f0f0090
			public const int common_google_play_services_updating_text = 2131689616;
			
			// aapt resource value: 0x7f0f0091
			public const int common_google_play_services_wear_update_text = 2131689617;
			
			// aapt resource value: 0x7f0f0092
			public const int common_open_on_phone = 2131689618;
			
			// aapt resource value: 0x7f0f0093
			public const int common_signin_button_text = 2131689619;
			
			// aapt resource value: 0x7f0f0094
			public const int common_signin_button_text_long = 2131689620;
			
			// aapt resource value: 0x7f0f0095
			public const int company_name = 2131689621;
			
			// aapt resource value: 0x7f0f0096
			public const int confirm = 2131689622;
			
			// aapt resource value: 0x7f0f0097
			public const int copy_toast_msg = 2131689623;
			
			// aapt resource value: 0x7f0f0098
			public const int cut_image = 2131689624;
			
			// aapt resource value: 0x7f0f0004
			public const int CXSS_Card_Portrait_Page = 2131689476;
			
			// aapt resource value: 0x7f0f0099
			public const int default_notification_channel_id = 2131689625;
			
			// aapt resource value: 0x7f0f009a
			public const int default_web_client_id = 2131689626;
			
			// aapt resource value: 0x7f0f009b
			public const int demo_max_label = 2131689627;
			
			// aapt resource value: 0x7f0f009c
			public const int demo_min_label = 2131689628;
			
			// aapt resource value: 0x7f0f009d
			public const int detectLightspot = 2131689629;
			
			// aapt resource value: 0x7f0f009e
			public const int dialog_title = 2131689630;
			
			// aapt resource value: 0x7f0f009f
			public const int distinguish = 2131689631;
			
			// aapt resource value: 0x7f0f0007
			public const int Driver_license = 2131689479;
			
			// aapt resource value: 0x7f0f0008
			public const int EPT_HK_Macau = 2131689480;
			
			// aapt resource value: 0x7f0f00a0
			public const int exception = 2131689632;
			
			// aapt resource value: 0x7f0f00a1
			public const int exception1 = 2131689633;
			
			// aapt resource value: 0x7f0f00a2
			public const int exception10 = 2131689634;
			
			// aapt resource value: 0x7f0f00a3
			public const int exception2 = 2131689635;
			
			// aapt resource value: 0x7f0f00a4
			public const int exception3 = 2131689636;
			
			// aapt resource value: 0x7f0f00a5
			public const int exception4 = 2131689637;
			
			// aapt resource value: 0x7f0f00a6
			public const int exception5 = 2131689638;
			
			// aapt resource value: 0x7f0f00a7
			public const int exception6 = 2131689639;
			
			// aapt resource value: 0x7f0f00a8
			public const int exception9 = 2131689640;
			
			// aapt resource value: 0x7f0f00a9
			public const int exit = 2131689641;
			
			// aapt resource value: 0x7f0f00aa
			public const int fab_transformation_scrim_behavior = 2131689642;
			
			// aapt resource value: 0x7f0f00ab
			public const int fab_transformation_sheet_behavior = 2131689643;
			
			// aapt resource value: 0x7f0f00b5
			public const int facedectfail_actionblend = 2131689653;
			
			// aapt resource value: 0x7f0f00b6
			public const int facedectfail_appid = 2131689654;
			
			// aapt resource value: 0x7f0f00b7
			public const int facedectfail_changeface = 2131689655;
			
			// aapt resource value: 0x7f0f00b8
			public const int facedectfail_fakeface = 2131689656;
			
			// aapt resource value: 0x7f0f00b9
			public const int facedectfail_moreface = 2131689657;
			
			// aapt resource value: 0x7f0f00ba
			public const int facedectfail_noface = 2131689658;
			
			// aapt resource value: 0x7f0f00bb
			public const int facedectfail_timeout = 2131689659;
			
			// aapt resource value: 0x7f0f00b1
			public const int facedect_fail = 2131689649;
			
			// aapt resource value: 0x7f0f00b2
			public const int facedect_fail_tip = 2131689650;
			
			// aapt resource value: 0x7f0f00b3
			public const int facedect_ok = 2131689651;
			
			// aapt resource value: 0x7f0f00b4
			public const int facedect_ok_tip = 2131689652;
			
			// aapt resource value: 0x7f0f00b0
			public const int facedec_net_fail = 2131689648;
			
			// aapt resource value: 0x7f0f00ac
			public const int face_verfy_fail = 2131689644;
			
			// aapt resource value: 0x7f0f00ad
			public const int face_verfy_fail_tip = 2131689645;
			
			// aapt resource value: 0x7f0f00ae
			public const int face_verfy_ok = 2131689646;
			
			// aapt resource value: 0x7f0f00af
			public const int face_verfy_ok_tip = 2131689647;
			
			// aapt resource value: 0x7f0f00bc
			public const int fallback_menu_item_copy_link = 2131689660;
			
			// aapt resource value: 0x7f0f00bd
			public const int fallback_menu_item_open_in_browser = 2131689661;
			
			// aapt resource value: 0x7f0f00be
			public const int fallback_menu_item_share_link = 2131689662;
			
			// aapt resource value: 0x7f0f00bf
			public const int fcm_fallback_notification_channel_label = 2131689663;
			
			// aapt resource value: 0x7f0f00c0
			public const int fileManage = 2131689664;
			
			// aapt resource value: 0x7f0f00c1
			public const int filenoexists = 2131689665;
			
			// aapt resource value: 0x7f0f00c2
			public const int fingerprint_description = 2131689666;
			
			// aapt resource value: 0x7f0f00c3
			public const int fingerprint_hint = 2131689667;
			
			// aapt resource value: 0x7f0f00c4
			public const int fingerprint_retry = 2131689668;
			
			// aapt resource value: 0x7f0f00c5
			public const int firebase_database_url = 2131689669;
			
			// aapt resource value: 0x7f0f00c6
			public const int gcm_defaultSenderId = 2131689670;
			
			// aapt resource value: 0x7f0f00c7
			public const int google_api_key = 2131689671;
			
			// aapt resource value: 0x7f0f00c8
			public const int google_app_id = 2131689672;
			
			// aapt resource value: 0x7f0f00c9
			public const int google_crash_reporting_api_key = 2131689673;
			
			// aapt resource value: 0x7f0f00ca
			public const int google_storage_bucket = 2131689674;
			
			// aapt resource value: 0x7f0f00cb
			public const int hello = 2131689675;
			
			// aapt resource value: 0x7f0f000c
			public const int Hello = 2131689484;
			
			// aapt resource value: 0x7f0f00cc
			public const int hello_world = 2131689676;
			
			// aapt resource value: 0x7f0f00cd
			public const int hide_bottom_view_on_scroll_behavior = 2131689677;
			
			// aapt resource value: 0x7f0f0009
			public const int HK_IDcard = 2131689481;
			
			// aapt resource value: 0x7f0f000d
			public const int Household_Register = 2131689485;
			
			// aapt resource value: 0x7f0f000a
			public const int HRPO = 2131689482;
			
			// aapt resource value: 0x7f0f000b
			public const int HRPR = 2131689483;
			
			// aapt resource value: 0x7f0f000e
			public const int IDCard_Macau = 2131689486;
			
			// aapt resource value: 0x7f0f000f
			public const int ID_card = 2131689487;
			
			// aapt resource value: 0x7f0f0010
			public const int ID_card_back = 2131689488;
			
			// aapt resource value: 0x7f0f00ce
			public const int importRecog = 2131689678;
			
			// aapt resource value: 0x7f0f0011
			public const int Indonesia_Driving_License = 2131689489;
			
			// aapt resource value: 0x7f0f0012
			public const int Indonesia_Id_Card = 2131689490;
			
			// aapt resource value: 0x7f0f0013
			public const int Indonesia_Id_Card_KEPT = 2131689491;
			
			// aapt resource value: 0x7f0f0014
			public const int Indonesia_Id_Card_KPT = 2131689492;
			
			// aapt resource value: 0x7f0f00cf
			public const int install_fillManager = 2131689679;
			
			// aapt resource value: 0x7f0f0015
			public const int Intelligent_detecting_edges = 2131689493;
			
			// aapt resource value: 0x7f0f0016
			public const int Interim_ID_card = 2131689494;
			
			// aapt resource value: 0x7f0f0017
			public const int Japan_Driving_License = 2131689495;
			
			// aapt resource value: 0x7f0f00d0
			public const int library_name = 2131689680;
			
			// aapt resource value: 0x7f0f00d1
			public const int license_verification_failed = 2131689681;
			
			// aapt resource value: 0x7f0f0019
			public const int Malaysia_Driving_license = 2131689497;
			
			// aapt resource value: 0x7f0f00d2
			public const int message_error_storage = 2131689682;
			
			// aapt resource value: 0x7f0f00d3
			public const int message_install_description = 2131689683;
			
			// aapt resource value: 0x7f0f00d4
			public const int message_install_failed = 2131689684;
			
			// aapt resource value: 0x7f0f00d5
			public const int message_install_title = 2131689685;
			
			// aapt resource value: 0x7f0f00d6
			public const int message_overlay_failed = 2131689686;
			
			// aapt resource value: 0x7f0f00d7
			public const int message_permission_always_failed = 2131689687;
			
			// aapt resource value: 0x7f0f00d8
			public const int message_permission_rationale = 2131689688;
			
			// aapt resource value: 0x7f0f00d9
			public const int message_setting_comeback = 2131689689;
			
			// aapt resource value: 0x7f0f001a
			public const int Mexico_I_Portrait_Page_AB = 2131689498;
			
			// aapt resource value: 0x7f0f001b
			public const int Mexico_I_Portrait_Page_C = 2131689499;
			
			// aapt resource value: 0x7f0f001c
			public const int Mexico_I_Portrait_Page_DE = 2131689500;
			
			// aapt resource value: 0x7f0f001d
			public const int Mexico_I_Reverse_Page = 2131689501;
			
			// aapt resource value: 0x7f0f0018
			public const int MRTTTP = 2131689496;
			
			// aapt resource value: 0x7f0f00f2
			public const int mrz = 2131689714;
			
			// aapt resource value: 0x7f0f00da
			public const int mr_button_content_description = 2131689690;
			
			// aapt resource value: 0x7f0f00db
			public const int mr_cast_button_connected = 2131689691;
			
			// aapt resource value: 0x7f0f00dc
			public const int mr_cast_button_connecting = 2131689692;
			
			// aapt resource value: 0x7f0f00dd
			public const int mr_cast_button_disconnected = 2131689693;
			
			// aapt resource value: 0x7f0f00de
			public const int mr_cast_dialog_title_view_placeholder = 2131689694;
			
			// aapt resource value: 0x7f0f00df
			public const int mr_chooser_searching = 2131689695;
			
			// aapt resource value: 0x7f0f00e0
			public const int mr_chooser_title = 2131689696;
			
			// aapt resource value: 0x7f0f00e1
			public const int mr_controller_album_art = 2131689697;
			
			// aapt resource value: 0x7f0f00e2
			public const int mr_controller_casting_screen = 2131689698;
			
			// aapt resource value: 0x7f0f00e3
			public const int mr_controller_close_description = 2131689699;
			
			// aapt resource value: 0x7f0f00e4
			public const int mr_controller_collapse_group = 2131689700;
			
			// aapt resource value: 0x7f0f00e5
			public const int mr_controller_disconnect = 2131689701;
			
			// aapt resource value: 0x7f0f00e6
			public const int mr_controller_expand_group = 2131689702;
			
			// aapt resource value: 0x7f0f00e7
			public const int mr_controller_no_info_available = 2131689703;
			
			// aapt resource value: 0x7f0f00e8
			public const int mr_controller_no_media_selected = 2131689704;
			
			// aapt resource value: 0x7f0f00e9
			public const int mr_controller_pause = 2131689705;
			
			// aapt resource value: 0x7f0f00ea
			public const int mr_controller_play = 2131689706;
			
			// aapt resource value: 0x7f0f00eb
			public const int mr_controller_stop = 2131689707;
			
			// aapt resource value: 0x7f0f00ec
			public const int mr_controller_stop_casting = 2131689708;
			
			// aapt resource value: 0x7f0f00ed
			public const int mr_controller_volume_slider = 2131689709;
			
			// aapt resource value: 0x7f0f00ee
			public const int mr_dialog_groupable_header = 2131689710;
			
			// aapt resource value: 0x7f0f00ef
			public const int mr_dialog_transferable_header = 2131689711;
			
			// aapt resource value: 0x7f0f00f0
			public const int mr_system_route_name = 2131689712;
			
			// aapt resource value: 0x7f0f00f1
			public const int mr_user_route_category_name = 2131689713;
			
			// aapt resource value: 0x7f0f00f3
			public const int mtrl_chip_close_icon_content_description = 2131689715;
			
			// aapt resource value: 0x7f0f001e
			public const int MyKad = 2131689502;
			
			// aapt resource value: 0x7f0f0022
			public const int National_health_insurance_card = 2131689506;
			
			// aapt resource value: 0x7f0f001f
			public const int NEEPT_HK_Macau = 2131689503;
			
			// aapt resource value: 0x7f0f00f5
			public const int networkunused = 2131689717;
			
			// aapt resource value: 0x7f0f00f4
			public const int network_unused = 2131689716;
			
			// aapt resource value: 0x7f0f0023
			public const int New_IDCard_Macau = 2131689507;
			
			// aapt resource value: 0x7f0f0024
			public const int New_MRTTTP = 2131689508;
			
			// aapt resource value: 0x7f0f00f6
			public const int noFoundProgram = 2131689718;
			
			// aapt resource value: 0x7f0f0020
			public const int NTRTTTMTP = 2131689504;
			
			// aapt resource value: 0x7f0f0021
			public const int NTRTTTMTP_01 = 2131689505;
			
			// aapt resource value: 0x7f0f00f7
			public const int online_activation = 2131689719;
			
			// aapt resource value: 0x7f0f00f8
			public const int openCameraPermission = 2131689720;
			
			// aapt resource value: 0x7f0f00fa
			public const int opendetectLightspot = 2131689722;
			
			// aapt resource value: 0x7f0f00f9
			public const int openPermission = 2131689721;
			
			// aapt resource value: 0x7f0f00fb
			public const int passport = 2131689723;
			
			// aapt resource value: 0x7f0f00fc
			public const int password_toggle_content_description = 2131689724;
			
			// aapt resource value: 0x7f0f00fd
			public const int path_password_eye = 2131689725;
			
			// aapt resource value: 0x7f0f00fe
			public const int path_password_eye_mask_strike_through = 2131689726;
			
			// aapt resource value: 0x7f0f00ff
			public const int path_password_eye_mask_visible = 2131689727;
			
			// aapt resource value: 0x7f0f0100
			public const int path_password_strike_through = 2131689728;
			
			// aapt resource value: 0x7f0f0101
			public const int permission_cancel = 2131689729;
			
			// aapt resource value: 0x7f0f0102
			public const int permission_failure = 2131689730;
			
			// aapt resource value: 0x7f0f0103
			public const int permission_name_accounts = 2131689731;
			
			// aapt resource value: 0x7f0f0104
			public const int permission_name_calendar = 2131689732;
			
			// aapt resource value: 0x7f0f0105
			public const int permission_name_camera = 2131689733;
			
			// aapt resource value: 0x7f0f0106
			public const int permission_name_contacts = 2131689734;
			
			// aapt resource value: 0x7f0f0107
			public const int permission_name_location = 2131689735;
			
			// aapt resource value: 0x7f0f0108
			public const int permission_name_microphone = 2131689736;
			
			// aapt resource value: 0x7f0f0109
			public const int permission_name_phone = 2131689737;
			
			// aapt resource value: 0x7f0f010a
			public const int permission_name_sensors = 2131689738;
			
			// aapt resource value: 0x7f0f010b
			public const int permission_name_sms = 2131689739;
			
			// aapt resource value: 0x7f0f010c
			public const int permission_name_storage = 2131689740;
			
			// aapt resource value: 0x7f0f010d
			public const int permission_ok = 2131689741;
			
			// aapt resource value: 0x7f0f010e
			public const int permission_resume = 2131689742;
			
			// aapt resource value: 0x7f0f010f
			public const int permission_setting = 2131689743;
			
			// aapt resource value: 0x7f0f0110
			public const int permission_title_dialog = 2131689744;
			
			// aapt resource value: 0x7f0f0025
			public const int Picture_sharing_mode = 2131689509;
			
			// aapt resource value: 0x7f0f0111
			public const int please_connect_network = 2131689745;
			
			// aapt resource value: 0x7f0f0112
			public const int please_place = 2131689746;
			
			// aapt resource value: 0x7f0f0113
			public const int project_id = 2131689747;
			
			// aapt resource value: 0x7f0f0114
			public const int put_idcard = 2131689748;
			
			// aapt resource value: 0x7f0f0115
			public const int put_mykaddidcard_font = 2131689749;
			
			// aapt resource value: 0x7f0f0116
			public const int put_passport = 2131689750;
			
			// aapt resource value: 0x7f0f0117
			public const int recognized_failed = 2131689751;
			
			// aapt resource value: 0x7f0f0118
			public const int save_full_picture = 2131689752;
			
			// aapt resource value: 0x7f0f0119
			public const int scan_cancelled_by_user = 2131689753;
			
			// aapt resource value: 0x7f0f011a
			public const int search_menu_title = 2131689754;
			
			// aapt resource value: 0x7f0f0026
			public const int Shenzhen_Resident_Permit = 2131689510;
			
			// aapt resource value: 0x7f0f011b
			public const int sign_in = 2131689755;
			
			// aapt resource value: 0x7f0f0027
			public const int Singapore_Driving_License = 2131689511;
			
			// aapt resource value: 0x7f0f0028
			public const int Singapore_IDcard = 2131689512;
			
			// aapt resource value: 0x7f0f011c
			public const int status_bar_notification_info_overflow = 2131689756;
			
			// aapt resource value: 0x7f0f011d
			public const int evdemex__indexTag = 2131689757;
			
			// aapt resource value: 0x7f0f002a
			public const int Taiwan_IDcard_front = 2131689514;
			
			// aapt resource value: 0x7f0f002b
			public const int Taiwan_IDcard_reverse = 2131689515;
			
			// aapt resource value: 0x7f0f011e
			public const int takePicture = 2131689758;
			
			// aapt resource value: 0x7f0f002c
			public const int Thailand_Driving_License = 2131689516;
			
			// aapt resource value: 0x7f0f002d
			public const int Thailand_Driving_License_private = 2131689517;
			
			// aapt resource value: 0x7f0f002e
			public const int Thailand_id_card = 2131689518;
			
			// aapt resource value: 0x7f0f002f
			public const int Thailand_id_card_back = 2131689519;
			
			// aapt resource value: 0x7f0f011f
			public const int toast_autofocus_failure = 2131689759;
			
			// aapt resource value: 0x7f0f0120
			public const int too_far_away = 2131689760;
			
			// aapt resource value: 0x7f0f0029
			public const int TRTTTMTP = 2131689513;
			
			// aapt resource value: 0x7f0f0122
			public const int tv_email_share_way = 2131689762;
			
			// aapt resource value: 0x7f0f0124
			public const int tv_httpupload_title = 2131689764;
			
			// aapt resource value: 0x7f0f0123
			public const int tv_http_share_way = 2131689763;
			
			// aapt resource value: 0x7f0f0121
			public const int tv_QQ_share_way = 2131689761;
			
			// aapt resource value: 0x7f0f0125
			public const int tv_wexin_share_way = 2131689765;
			
			// aapt resource value: 0x7f0f0127
			public const int unsupportflash = 2131689767;
			
			// aapt resource value: 0x7f0f0126
			public const int unsupport_auto_focus = 2131689766;
			
			// aapt resource value: 0x7f0f0128
			public const int upload_File_failed = 2131689768;
			
			// aapt resource value: 0x7f0f0129
			public const int upload_success = 2131689769;
			
			// aapt resource value: 0x7f0f0030
			public const int US = 2131689520;
			
			// aapt resource value: 0x7f0f012a
			public const int visa = 2131689770;
			
			// aapt resource value: 0x7f0f012b
			public const int facebook_app_id = 2131689771;
			
			// aapt resource value: 0x7f0f012c
			public const int fingerprint_dialog_title = 2131689772;
			
			// aapt resource value: 0x7f0f012d
			public const int fingerprint_error_user_canceled = 2131689773;
			
			// aapt resource value: 0x7f0f012e
			public const int scan_failed = 2131689774;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
