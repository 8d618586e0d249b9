#pragma warning disable 1591

namespace FitnessBandAndroid {
    public partial class Resource {
        
        public partial class String {
            
            public const int Vernacular_P0_123012547h123112547m = 2131296394;
            
            public const int Vernacular_P0_1230125hrs = 2131296395;
            
            public const int Vernacular_P0_1230125mins = 2131296396;
            
            public const int Vernacular_P0_1230125mutualfriends = 2131296397;
            
            public const int Vernacular_P0_12305804600125kilometers = 2131296398;
            
            public const int Vernacular_P0_12305804600125miles = 2131296399;
            
            public const int Vernacular_P0_123058N0125cal = 2131296400;
            
            public const int Vernacular_P0_34Historyisempty34 = 2131296401;
            
            public const int Vernacular_P0_37DAILYVALUES = 2131296402;
            
            public const int Vernacular_P0_ABOUT = 2131296404;
            
            public const int Vernacular_P0_ACTIVE = 2131296408;
            
            public const int Vernacular_P0_ACTIVITY = 2131296413;
            
            public const int Vernacular_P0_ADDFOODITEMS = 2131296417;
            
            public const int Vernacular_P0_ADVANCED = 2131296419;
            
            public const int Vernacular_P0_AMOUNTPERSERVING = 2131296426;
            
            public const int Vernacular_P0_APR = 2131296435;
            
            public const int Vernacular_P0_AUG = 2131296441;
            
            public const int Vernacular_P0_About = 2131296403;
            
            public const int Vernacular_P0_Accessyournetcaloriesatanytimesoyouknowifyou39reconsumingmoreorlessthanyou39reburning46 = 2131296405;
            
            public const int Vernacular_P0_ActivationCode40IfApplicable41 = 2131296406;
            
            public const int Vernacular_P0_ActiveBurn = 2131296410;
            
            public const int Vernacular_P0_ActiveTime = 2131296412;
            
            public const int Vernacular_P0_Activebandisnotconnected = 2131296409;
            
            public const int Vernacular_P0_Activeisnotconnected = 2131296411;
            
            public const int Vernacular_P0_ActivityType = 2131296415;
            
            public const int Vernacular_P0_Activityloggedsuccessfully33 = 2131296414;
            
            public const int Vernacular_P0_Addacomment = 2131296416;
            
            public const int Vernacular_P0_Advanced = 2131296418;
            
            public const int Vernacular_P0_AdvancedSettings = 2131296420;
            
            public const int Vernacular_P0_Alarm = 2131296421;
            
            public const int Vernacular_P0_Aligntheclaspwiththetwobandholeswhereitfeelsmostcomfortable46Squeezetheclaspbetweenyourthumbandforefingeruntilitclicksandfeelssecure46 = 2131296422;
            
            public const int Vernacular_P0_All45Time = 2131296423;
            
            public const int Vernacular_P0_Alreadyconnected = 2131296424;
            
            public const int Vernacular_P0_Alreadyhaveanaccount63Loginhere = 2131296425;
            
            public const int Vernacular_P0_Anerroroccuredwhileretrievingworkout = 2131296429;
            
            public const int Vernacular_P0_AnerroroccurredwhileaccessingFacebook = 2131296430;
            
            public const int Vernacular_P0_AnotherQuestion = 2131296431;
            
            public const int Vernacular_P0_Anyissuesorquestions63Youcanvisitoursupportsitefromthehelpmenu46 = 2131296432;
            
            public const int Vernacular_P0_Anythingelse63 = 2131296433;
            
            public const int Vernacular_P0_AppDataExported46SeeSDCard46 = 2131296434;
            
            public const int Vernacular_P0_Areyousureyouwanttodeletethedataonyouractiveband63 = 2131296436;
            
            public const int Vernacular_P0_Areyousureyouwanttodeletethefoodsyouhaveloggedsofar63 = 2131296437;
            
            public const int Vernacular_P0_Areyousureyouwanttodeletethisitem63 = 2131296438;
            
            public const int Vernacular_P0_Areyousureyouwanttosignout63 = 2131296439;
            
            public const int Vernacular_P0_Audio = 2131296440;
            
            public const int Vernacular_P0_AutoSleepMode = 2131296443;
            
            public const int Vernacular_P0_AutomaticallyCreateWorkout = 2131296442;
            
            public const int Vernacular_P0_AwakeAt = 2131296444;
            
            public const int Vernacular_P0_AwakeFor = 2131296445;
            
            public const int Vernacular_P0_BARCODE = 2131296448;
            
            public const int Vernacular_P0_Back = 2131296446;
            
            public const int Vernacular_P0_BarcodeError = 2131296449;
            
            public const int Vernacular_P0_Basedonyourprofile44we39verecommendedsomegoalsforyoubelow46Tocustomizeyourowngoals44justadjustthesliderandiFitwillnotifyyouofyourprogressthroughouttheday46 = 2131296450;
            
            public const int Vernacular_P0_Batteryisat = 2131296451;
            
            public const int Vernacular_P0_BatteryonyouriFitActivebandislow46Pleasechargeittoavoiddataloss46 = 2131296452;
            
            public const int Vernacular_P0_Birthdate = 2131296453;
            
            public const int Vernacular_P0_Birthday = 2131296454;
            
            public const int Vernacular_P0_Bluetoothheartrate = 2131296455;
            
            public const int Vernacular_P0_Bluetoothisnotenabledonthisdevice10orBLEisnotsupported = 2131296456;
            
            public const int Vernacular_P0_Bluetoothisnotturnedon46Turnbluetoothoninyourphone39ssettingsandtryagain = 2131296457;
            
            public const int Vernacular_P0_Bluetoothispoweredoffonyourphone46Turnitontobeabletosync46 = 2131296458;
            
            public const int Vernacular_P0_Byselecting34123012534IamindicatingthatIhaveread = 2131296460;
            
            public const int Vernacular_P0_Byselecting34SignUp34IamindicatingthatIhavereadandagreedwiththe1230125MedicalDisclaimer1231125441232125TermsofUse123312544and1234125PrivacyPolicy461235125 = 2131296461;
            
            public const int Vernacular_P0_CALIBRATE = 2131296469;
            
            public const int Vernacular_P0_CALORIES = 2131296474;
            
            public const int Vernacular_P0_CLICKANYOFTHE310AREASFORSTATS = 2131296495;
            
            public const int Vernacular_P0_COMPLETE = 2131296498;
            
            public const int Vernacular_P0_COMPLETEDWORKOUT = 2131296500;
            
            public const int Vernacular_P0_CONTACT = 2131296510;
            
            public const int Vernacular_P0_CUSTOMIZEYOURACT = 2131296522;
            
            public const int Vernacular_P0_CUSTOMIZEYOURACTIVE = 2131296524;
            
            public const int Vernacular_P0_Cal46Burned = 2131296463;
            
            public const int Vernacular_P0_Cal46Consumed = 2131296464;
            
            public const int Vernacular_P0_Calcium = 2131296465;
            
            public const int Vernacular_P0_CalculateBike = 2131296466;
            
            public const int Vernacular_P0_CalculateStepsforBike = 2131296467;
            
            public const int Vernacular_P0_Calibrate = 2131296468;
            
            public const int Vernacular_P0_CalibrateStride = 2131296470;
            
            public const int Vernacular_P0_CalibrationSaved = 2131296472;
            
            public const int Vernacular_P0_Calibrationsaved = 2131296471;
            
            public const int Vernacular_P0_Calories = 2131296473;
            
            public const int Vernacular_P0_CaloriesBurned = 2131296475;
            
            public const int Vernacular_P0_CaloriesConsumed = 2131296476;
            
            public const int Vernacular_P0_CaloriesfromFat = 2131296478;
            
            public const int Vernacular_P0_Caloriesfromfat = 2131296477;
            
            public const int Vernacular_P0_Caloriesfromprotein = 2131296479;
            
            public const int Vernacular_P0_Cancel = 2131296481;
            
            public const int Vernacular_P0_CannotSync = 2131296482;
            
            public const int Vernacular_P0_Carbohydrates = 2131296483;
            
            public const int Vernacular_P0_ChangeBaseURL40YouWillBeSignedOut41 = 2131296484;
            
            public const int Vernacular_P0_ChangePic = 2131296485;
            
            public const int Vernacular_P0_ChangingSetting = 2131296486;
            
            public const int Vernacular_P0_Charts = 2131296487;
            
            public const int Vernacular_P0_Cholesterol = 2131296488;
            
            public const int Vernacular_P0_ChooseanActivityType33 = 2131296489;
            
            public const int Vernacular_P0_Chooseyoursleepsettingsto10completeyouriFitActsetupprocess46 = 2131296490;
            
            public const int Vernacular_P0_Clear = 2131296491;
            
            public const int Vernacular_P0_ClearAllDataOnDevice = 2131296492;
            
            public const int Vernacular_P0_ClearAllMyAppData = 2131296493;
            
            public const int Vernacular_P0_ClearAllMyData = 2131296494;
            
            public const int Vernacular_P0_Clip = 2131296496;
            
            public const int Vernacular_P0_ConfirmDelete = 2131296501;
            
            public const int Vernacular_P0_ConfirmPassword = 2131296502;
            
            public const int Vernacular_P0_Congratulationson10purchasinganiFit10smartfitnesstracker4610Click39123012539to10getstarted46 = 2131296503;
            
            public const int Vernacular_P0_Connect = 2131296504;
            
            public const int Vernacular_P0_Connected = 2131296505;
            
            public const int Vernacular_P0_Connectedto = 2131296506;
            
            public const int Vernacular_P0_Connecting = 2131296508;
            
            public const int Vernacular_P0_ConnectionError = 2131296509;
            
            public const int Vernacular_P0_Couldn39tconnecttoafitnessband = 2131296511;
            
            public const int Vernacular_P0_Couldnotfindfooddetailswiththatbarcode = 2131296512;
            
            public const int Vernacular_P0_Couldnotfollowthatuser = 2131296513;
            
            public const int Vernacular_P0_Couldnotunfollowthatuser = 2131296514;
            
            public const int Vernacular_P0_Countthenumberofstepsittakesyoutorunaknowndistanceandenterithere46 = 2131296515;
            
            public const int Vernacular_P0_Countthenumberofstepsittakesyoutowalkaknowndistanceandenterithere46 = 2131296516;
            
            public const int Vernacular_P0_CreateAccount = 2131296517;
            
            public const int Vernacular_P0_CreateWorkoutNow = 2131296519;
            
            public const int Vernacular_P0_CreateaniFitusernameandpassword = 2131296518;
            
            public const int Vernacular_P0_Creatingaccount464646 = 2131296520;
            
            public const int Vernacular_P0_CustomizeYourAct = 2131296521;
            
            public const int Vernacular_P0_CustomizeYourActive = 2131296523;
            
            public const int Vernacular_P0_DEC = 2131296533;
            
            public const int Vernacular_P0_DEMODATA = 2131296539;
            
            public const int Vernacular_P0_DEVICE = 2131296541;
            
            public const int Vernacular_P0_DISCLAIMER = 2131296549;
            
            public const int Vernacular_P0_Daily = 2131296525;
            
            public const int Vernacular_P0_Dashboard = 2131296526;
            
            public const int Vernacular_P0_DatabaseDebug = 2131296527;
            
            public const int Vernacular_P0_Datepicker = 2131296528;
            
            public const int Vernacular_P0_Day = 2131296529;
            
            public const int Vernacular_P0_Debug = 2131296531;
            
            public const int Vernacular_P0_Debugging = 2131296532;
            
            public const int Vernacular_P0_DeepSleep = 2131296534;
            
            public const int Vernacular_P0_Delete = 2131296535;
            
            public const int Vernacular_P0_DeleteDeviceData = 2131296536;
            
            public const int Vernacular_P0_DeleteFailed = 2131296537;
            
            public const int Vernacular_P0_DeletingHistoryItem = 2131296538;
            
            public const int Vernacular_P0_Device = 2131296540;
            
            public const int Vernacular_P0_DeviceBatteryPercent = 2131296542;
            
            public const int Vernacular_P0_DeviceHist47Info = 2131296543;
            
            public const int Vernacular_P0_DeviceNotFound = 2131296545;
            
            public const int Vernacular_P0_DeviceValuesSetLogs = 2131296546;
            
            public const int Vernacular_P0_Deviceisnotconnected = 2131296544;
            
            public const int Vernacular_P0_DietaryFiber = 2131296547;
            
            public const int Vernacular_P0_Dismiss = 2131296550;
            
            public const int Vernacular_P0_Distance = 2131296551;
            
            public const int Vernacular_P0_DistanceGoal = 2131296552;
            
            public const int Vernacular_P0_Don39thaveyourdeviceyet63Getyourshere33 = 2131296553;
            
            public const int Vernacular_P0_Done = 2131296555;
            
            public const int Vernacular_P0_DonedoingDemoData = 2131296556;
            
            public const int Vernacular_P0_DoyoualreadyhaveaniFitaccount63 = 2131296557;
            
            public const int Vernacular_P0_Duration = 2131296558;
            
            public const int Vernacular_P0_EASY44TREADLIGHTLY = 2131296559;
            
            public const int Vernacular_P0_ENTERBARCODE = 2131296565;
            
            public const int Vernacular_P0_Edit = 2131296560;
            
            public const int Vernacular_P0_Email = 2131296561;
            
            public const int Vernacular_P0_Email47UserID = 2131296562;
            
            public const int Vernacular_P0_EndTime = 2131296563;
            
            public const int Vernacular_P0_Enteranameandpressreturn46 = 2131296564;
            
            public const int Vernacular_P0_Enterthe12or13digitbarcode = 2131296566;
            
            public const int Vernacular_P0_EnteryouriFitusernameandpassword = 2131296567;
            
            public const int Vernacular_P0_Error = 2131296569;
            
            public const int Vernacular_P0_ErrorrecognizingActivityType33Pleasetryanothertype46 = 2131296570;
            
            public const int Vernacular_P0_EstimatedTime = 2131296571;
            
            public const int Vernacular_P0_ExportAppData = 2131296573;
            
            public const int Vernacular_P0_FEB = 2131296578;
            
            public const int Vernacular_P0_FILTERS = 2131296582;
            
            public const int Vernacular_P0_FINDFRIENDS = 2131296583;
            
            public const int Vernacular_P0_FOODITEM = 2131296591;
            
            public const int Vernacular_P0_FORGOTPASSWORD63 = 2131296593;
            
            public const int Vernacular_P0_FRI = 2131296594;
            
            public const int Vernacular_P0_FRIENDS = 2131296596;
            
            public const int Vernacular_P0_Facebook = 2131296574;
            
            public const int Vernacular_P0_Facebook47Twitter = 2131296575;
            
            public const int Vernacular_P0_Failedtologin = 2131296576;
            
            public const int Vernacular_P0_Fat = 2131296577;
            
            public const int Vernacular_P0_Female = 2131296579;
            
            public const int Vernacular_P0_FetchingFoodDetails = 2131296580;
            
            public const int Vernacular_P0_Fiber = 2131296581;
            
            public const int Vernacular_P0_FirstName = 2131296584;
            
            public const int Vernacular_P0_FitnessBandAndroid = 2131296585;
            
            public const int Vernacular_P0_FitnessGoals = 2131296587;
            
            public const int Vernacular_P0_Fitnessbandisnotconnected = 2131296586;
            
            public const int Vernacular_P0_Flash = 2131296588;
            
            public const int Vernacular_P0_Followers = 2131296589;
            
            public const int Vernacular_P0_Following = 2131296590;
            
            public const int Vernacular_P0_FoodSearch = 2131296592;
            
            public const int Vernacular_P0_Friends = 2131296595;
            
            public const int Vernacular_P0_Fromablankscreen44holdthetopbutton10forthreesecondstoentertheLog10Caloriesmode46Caloriescanbeaddedin10incrementsof5046 = 2131296597;
            
            public const int Vernacular_P0_Fromanyscreen44holdthebottombuttonfor3seconds4610Then44pressthetopbuttontoenterWorkoutmode10andthebottombuttontostartyourworkout46 = 2131296598;
            
            public const int Vernacular_P0_GENDER = 2131296602;
            
            public const int Vernacular_P0_GOALS = 2131296611;
            
            public const int Vernacular_P0_GOALSMATTER = 2131296612;
            
            public const int Vernacular_P0_GOALWORKOUT = 2131296615;
            
            public const int Vernacular_P0_GOFORIT44HAVEMORE = 2131296616;
            
            public const int Vernacular_P0_GROUP = 2131296618;
            
            public const int Vernacular_P0_GenSleepJan2 = 2131296603;
            
            public const int Vernacular_P0_GetHelp = 2131296604;
            
            public const int Vernacular_P0_GettingFoodDetails = 2131296605;
            
            public const int Vernacular_P0_GivenName = 2131296606;
            
            public const int Vernacular_P0_Goal58123012537 = 2131296608;
            
            public const int Vernacular_P0_GoalWorkout = 2131296614;
            
            public const int Vernacular_P0_Goalcompletionusingifitequipment58 = 2131296609;
            
            public const int Vernacular_P0_Goals = 2131296610;
            
            public const int Vernacular_P0_Goalsmustbegreaterthanzero46 = 2131296613;
            
            public const int Vernacular_P0_GoogleAnalytics = 2131296617;
            
            public const int Vernacular_P0_GroupMessage = 2131296619;
            
            public const int Vernacular_P0_HARDRESET = 2131296624;
            
            public const int Vernacular_P0_HELP = 2131296629;
            
            public const int Vernacular_P0_HI = 2131296630;
            
            public const int Vernacular_P0_HOLDON44TOOMANYISNOTGOOD = 2131296633;
            
            public const int Vernacular_P0_HOWWILLYOUWEARTHEACTIVEPOD63 = 2131296638;
            
            public const int Vernacular_P0_Hangon46464646almostthere46 = 2131296622;
            
            public const int Vernacular_P0_HardReset = 2131296623;
            
            public const int Vernacular_P0_Height = 2131296625;
            
            public const int Vernacular_P0_Hello33 = 2131296626;
            
            public const int Vernacular_P0_HelloWorld44ClickMe33 = 2131296627;
            
            public const int Vernacular_P0_Help = 2131296628;
            
            public const int Vernacular_P0_Historyisempty = 2131296631;
            
            public const int Vernacular_P0_Holddownthetwosidebuttonsatthesametimetoturnsynconoroff46 = 2131296632;
            
            public const int Vernacular_P0_Home = 2131296634;
            
            public const int Vernacular_P0_HoursofSleep = 2131296636;
            
            public const int Vernacular_P0_Howlongdidyouworkout63 = 2131296637;
            
            public const int Vernacular_P0_IdleBeforeAlert = 2131296640;
            
            public const int Vernacular_P0_Ihaveadevice = 2131296645;
            
            public const int Vernacular_P0_In45apppurchases = 2131296647;
            
            public const int Vernacular_P0_InBedAt = 2131296648;
            
            public const int Vernacular_P0_InBedTime = 2131296649;
            
            public const int Vernacular_P0_Invalidemail = 2131296650;
            
            public const int Vernacular_P0_Iron = 2131296651;
            
            public const int Vernacular_P0_IssuesorQuestions = 2131296652;
            
            public const int Vernacular_P0_JAN = 2131296655;
            
            public const int Vernacular_P0_JUL = 2131296656;
            
            public const int Vernacular_P0_JUN = 2131296657;
            
            public const int Vernacular_P0_KnowYourBand = 2131296660;
            
            public const int Vernacular_P0_LIFE = 2131296667;
            
            public const int Vernacular_P0_LOGFOODORDRINK = 2131296673;
            
            public const int Vernacular_P0_LOGSLEEP = 2131296678;
            
            public const int Vernacular_P0_LOGWORKOUT = 2131296679;
            
            public const int Vernacular_P0_LastName = 2131296661;
            
            public const int Vernacular_P0_Leaderboard = 2131296663;
            
            public const int Vernacular_P0_LeftHand = 2131296664;
            
            public const int Vernacular_P0_Lessthanaminuteago = 2131296665;
            
            public const int Vernacular_P0_Let39sBegin = 2131296666;
            
            public const int Vernacular_P0_LightSleep = 2131296668;
            
            public const int Vernacular_P0_Loading = 2131296669;
            
            public const int Vernacular_P0_Loading464646 = 2131296670;
            
            public const int Vernacular_P0_LoadingHistory = 2131296672;
            
            public const int Vernacular_P0_Loadingdemodata4545pleasewait = 2131296671;
            
            public const int Vernacular_P0_Loggingactivityfailed = 2131296674;
            
            public const int Vernacular_P0_Loggingin464646 = 2131296675;
            
            public const int Vernacular_P0_LoggingintoFacebook = 2131296676;
            
            public const int Vernacular_P0_Login = 2131296677;
            
            public const int Vernacular_P0_Lookingforyourdevice464646 = 2131296680;
            
            public const int Vernacular_P0_Lookingforyourdevice46464610Thismaytakeaminute = 2131296681;
            
            public const int Vernacular_P0_MAR = 2131296687;
            
            public const int Vernacular_P0_MAY = 2131296689;
            
            public const int Vernacular_P0_MEETYOURONE38ONLY = 2131296692;
            
            public const int Vernacular_P0_MESSAGES = 2131296695;
            
            public const int Vernacular_P0_MON = 2131296705;
            
            public const int Vernacular_P0_MYFOODLIBRARY = 2131296717;
            
            public const int Vernacular_P0_MakesureBluetoothisturnedoninyourphonesettings46Then44pressthebuttononthepoduntilyougettotheredlight46Next44holdthebuttononthepodfor3seconds46Theredlightwillflash5timesturningsyncon46 = 2131296684;
            
            public const int Vernacular_P0_Male = 2131296685;
            
            public const int Vernacular_P0_Mapview44GPS = 2131296686;
            
            public const int Vernacular_P0_MedicalDisclaimer44TermsofUse44 = 2131296691;
            
            public const int Vernacular_P0_Memoryusage = 2131296693;
            
            public const int Vernacular_P0_Messages = 2131296694;
            
            public const int Vernacular_P0_Messagesupto28characterswillbedisplayedonyourfriend39siFitActiveband46Longermessageswillbesentdirectlytotheirphone46 = 2131296696;
            
            public const int Vernacular_P0_Meters = 2131296697;
            
            public const int Vernacular_P0_Metric = 2131296698;
            
            public const int Vernacular_P0_Miles = 2131296702;
            
            public const int Vernacular_P0_Momentsago = 2131296704;
            
            public const int Vernacular_P0_MonounsaturatedFat = 2131296706;
            
            public const int Vernacular_P0_Month = 2131296707;
            
            public const int Vernacular_P0_MostCaloriesBurned = 2131296708;
            
            public const int Vernacular_P0_MostCaloriesLogged = 2131296709;
            
            public const int Vernacular_P0_MostDistance = 2131296710;
            
            public const int Vernacular_P0_MostSteps = 2131296711;
            
            public const int Vernacular_P0_MoveTime = 2131296712;
            
            public const int Vernacular_P0_Multi45tasking = 2131296713;
            
            public const int Vernacular_P0_Musicplaylist = 2131296714;
            
            public const int Vernacular_P0_Mustbeintheform92nxxxx45xxxx45xxxx45xxxx = 2131296715;
            
            public const int Vernacular_P0_MyFoodLibrary = 2131296716;
            
            public const int Vernacular_P0_NETCALORIES = 2131296720;
            
            public const int Vernacular_P0_NEWMESSAGE = 2131296723;
            
            public const int Vernacular_P0_NEWSFEED = 2131296725;
            
            public const int Vernacular_P0_NOTIFICATIONS = 2131296732;
            
            public const int Vernacular_P0_NOV = 2131296734;
            
            public const int Vernacular_P0_Namecannotbeempty = 2131296718;
            
            public const int Vernacular_P0_NetCalories = 2131296719;
            
            public const int Vernacular_P0_New = 2131296721;
            
            public const int Vernacular_P0_New63SignUp = 2131296722;
            
            public const int Vernacular_P0_NewsFeed = 2131296724;
            
            public const int Vernacular_P0_Next = 2131296726;
            
            public const int Vernacular_P0_No = 2131296727;
            
            public const int Vernacular_P0_NoNewMessages = 2131296730;
            
            public const int Vernacular_P0_Nofooditemwasfoundwiththatbarcode = 2131296728;
            
            public const int Vernacular_P0_Nointernetconnectionfound46 = 2131296729;
            
            public const int Vernacular_P0_Noonehasloggedanydatafor = 2131296731;
            
            public const int Vernacular_P0_Notloggedin = 2131296733;
            
            public const int Vernacular_P0_Nutrition = 2131296735;
            
            public const int Vernacular_P0_NutritionFacts = 2131296736;
            
            public const int Vernacular_P0_NutritionFacts4537basedonUSDAdailyrecommendations = 2131296737;
            
            public const int Vernacular_P0_NutritionValuesarebasedonUSDANutrientDatabaseSR18 = 2131296739;
            
            public const int Vernacular_P0_OCT = 2131296740;
            
            public const int Vernacular_P0_OK = 2131296742;
            
            public const int Vernacular_P0_OTHERIFITPRODUCTS = 2131296749;
            
            public const int Vernacular_P0_Off = 2131296741;
            
            public const int Vernacular_P0_Okay = 2131296743;
            
            public const int Vernacular_P0_On = 2131296744;
            
            public const int Vernacular_P0_On47Off = 2131296745;
            
            public const int Vernacular_P0_Oneormorefieldsareinvalid = 2131296746;
            
            public const int Vernacular_P0_OtherCarbs = 2131296747;
            
            public const int Vernacular_P0_OtheriFitProducts = 2131296748;
            
            public const int Vernacular_P0_POSTTYPES58 = 2131296763;
            
            public const int Vernacular_P0_PRIVACYPOLICY = 2131296766;
            
            public const int Vernacular_P0_PUTTHETWOTOGETHER = 2131296771;
            
            public const int Vernacular_P0_Participants = 2131296750;
            
            public const int Vernacular_P0_Password = 2131296751;
            
            public const int Vernacular_P0_Passwordcannotbeempty = 2131296752;
            
            public const int Vernacular_P0_Passwordmustbeatleast8characters = 2131296753;
            
            public const int Vernacular_P0_Passwordsdonotmatch = 2131296754;
            
            public const int Vernacular_P0_PercentDailyValuesarebasedona244000caloriediet46Yourdailyvaluesmaybehigherorlowerdependingonyourcalorieneeds46 = 2131296755;
            
            public const int Vernacular_P0_Persistentstore = 2131296756;
            
            public const int Vernacular_P0_PleaseWait = 2131296759;
            
            public const int Vernacular_P0_Pleaseenteryourusernameandpassword = 2131296757;
            
            public const int Vernacular_P0_Pleaseretry4610Iftheproblempersistscontactusandmentionthiserrorcode = 2131296758;
            
            public const int Vernacular_P0_PodLocation = 2131296760;
            
            public const int Vernacular_P0_PodVibration = 2131296761;
            
            public const int Vernacular_P0_PolyunsaturatedFat = 2131296762;
            
            public const int Vernacular_P0_Potassium = 2131296764;
            
            public const int Vernacular_P0_PrivacyPolicy = 2131296765;
            
            public const int Vernacular_P0_Protein = 2131296767;
            
            public const int Vernacular_P0_Prototype = 2131296768;
            
            public const int Vernacular_P0_Pulltosync = 2131296769;
            
            public const int Vernacular_P0_Pushnotes = 2131296770;
            
            public const int Vernacular_P0_QUICKLYLOGCALORIES = 2131296773;
            
            public const int Vernacular_P0_Question = 2131296772;
            
            public const int Vernacular_P0_RECOMMENDEDGOAL1044000STEPS = 2131296775;
            
            public const int Vernacular_P0_RECOMMENDEDGOAL123012547CAL = 2131296776;
            
            public const int Vernacular_P0_RECOMMENDEDGOAL7HOURS = 2131296777;
            
            public const int Vernacular_P0_RUNNING45currentstride5812301251231125 = 2131296785;
            
            public const int Vernacular_P0_Re45GenerateorGenerateNow = 2131296774;
            
            public const int Vernacular_P0_Redeemcode = 2131296778;
            
            public const int Vernacular_P0_Redeemingpromocode464646 = 2131296779;
            
            public const int Vernacular_P0_ResettoDefaultStride = 2131296780;
            
            public const int Vernacular_P0_RestAPIcalls = 2131296781;
            
            public const int Vernacular_P0_RestingBurn = 2131296782;
            
            public const int Vernacular_P0_Retry = 2131296783;
            
            public const int Vernacular_P0_RightHand = 2131296784;
            
            public const int Vernacular_P0_SAFEANDSECURE = 2131296786;
            
            public const int Vernacular_P0_SAT = 2131296787;
            
            public const int Vernacular_P0_SEARCHINGFORACTBAND = 2131296798;
            
            public const int Vernacular_P0_SEARCHINGFORACTIVEBAND = 2131296799;
            
            public const int Vernacular_P0_SELECTDEVICETOSETUP = 2131296809;
            
            public const int Vernacular_P0_SELF = 2131296816;
            
            public const int Vernacular_P0_SEP = 2131296822;
            
            public const int Vernacular_P0_SETTINGS = 2131296839;
            
            public const int Vernacular_P0_SLEEP = 2131296851;
            
            public const int Vernacular_P0_SOCIAL = 2131296862;
            
            public const int Vernacular_P0_STATS = 2131296872;
            
            public const int Vernacular_P0_STATTYPES58 = 2131296873;
            
            public const int Vernacular_P0_SUCCESS33 = 2131296881;
            
            public const int Vernacular_P0_SUN = 2131296885;
            
            public const int Vernacular_P0_SaturatedFat = 2131296788;
            
            public const int Vernacular_P0_Save = 2131296789;
            
            public const int Vernacular_P0_SaveCalibration = 2131296790;
            
            public const int Vernacular_P0_Saveddevice = 2131296791;
            
            public const int Vernacular_P0_SayhellotoiFitAct46Wearthepodwiththewristbandthatfitsyoubest46 = 2131296792;
            
            public const int Vernacular_P0_SayhellotoiFitActive46Weartheinterchangeablepodasawristbandorclip46 = 2131296793;
            
            public const int Vernacular_P0_ScanBarcode = 2131296794;
            
            public const int Vernacular_P0_SearchTimeout = 2131296802;
            
            public const int Vernacular_P0_Searchforitems10tofindnutritionalinfo46 = 2131296795;
            
            public const int Vernacular_P0_Searchfriends = 2131296796;
            
            public const int Vernacular_P0_Searching = 2131296797;
            
            public const int Vernacular_P0_SearchingForFoodByBarcode = 2131296800;
            
            public const int Vernacular_P0_SearchingForFoodDetails = 2131296801;
            
            public const int Vernacular_P0_SeeHelp = 2131296803;
            
            public const int Vernacular_P0_SelectADevice = 2131296804;
            
            public const int Vernacular_P0_SelectDate = 2131296807;
            
            public const int Vernacular_P0_SelectPicture = 2131296811;
            
            public const int Vernacular_P0_SelectTime = 2131296812;
            
            public const int Vernacular_P0_SelectYourDevice = 2131296814;
            
            public const int Vernacular_P0_Selectarecipientfromthelistbelow46 = 2131296805;
            
            public const int Vernacular_P0_Selectawakeupwindow = 2131296806;
            
            public const int Vernacular_P0_SelectiFitdevicefrombelow46 = 2131296810;
            
            public const int Vernacular_P0_Selectyourcountry = 2131296813;
            
            public const int Vernacular_P0_Selectyourmovetime = 2131296815;
            
            public const int Vernacular_P0_Send = 2131296817;
            
            public const int Vernacular_P0_SendMeReminder = 2131296820;
            
            public const int Vernacular_P0_SendMeReminderOn47Off = 2131296821;
            
            public const int Vernacular_P0_Sendemail464646 = 2131296818;
            
            public const int Vernacular_P0_Serverlogsdisabled = 2131296823;
            
            public const int Vernacular_P0_Serverlogsenabled = 2131296824;
            
            public const int Vernacular_P0_ServingSize = 2131296826;
            
            public const int Vernacular_P0_SessionError = 2131296827;
            
            public const int Vernacular_P0_Set = 2131296828;
            
            public const int Vernacular_P0_Set47getwatchsettingdidnotwork = 2131296829;
            
            public const int Vernacular_P0_SetBaseUrl = 2131296832;
            
            public const int Vernacular_P0_SetTime = 2131296833;
            
            public const int Vernacular_P0_SetaSmartSleepWindowtowakeyouattheidealtimeeachmorning46Forexample44ifyousetyourWakeUpTimeat5amandyourSmartSleepWindowat15minutes44thedevicewillbuzzyouifitdetectslightsleepanywherefrom45845amto55800am46Bywakingupwhileinlightsleep44yourbodywillfeelfreshandwellrestedinthemorning46 = 2131296831;
            
            public const int Vernacular_P0_Setanalerttonotifyyouwhentogetupandmovearound46 = 2131296830;
            
            public const int Vernacular_P0_Settingcurrentdistancedidnotwork = 2131296834;
            
            public const int Vernacular_P0_Settingcurrentincaloriesdidnotwork = 2131296835;
            
            public const int Vernacular_P0_Settingcurrentoutcaloriesdidnotwork = 2131296836;
            
            public const int Vernacular_P0_Settingcurrentstepsdidnotwork = 2131296837;
            
            public const int Vernacular_P0_Settings = 2131296838;
            
            public const int Vernacular_P0_SettingsSyncLogs = 2131296840;
            
            public const int Vernacular_P0_Setupmovetime44andsleepsettingsto10completeyouriFitActivesetupprocess46 = 2131296841;
            
            public const int Vernacular_P0_Setupmovetime44andsleepsettingsto92ncompleteyouriFitActivesetupprocess46 = 2131296842;
            
            public const int Vernacular_P0_SignIn = 2131296843;
            
            public const int Vernacular_P0_SignInwithFacebook = 2131296844;
            
            public const int Vernacular_P0_SignOut = 2131296845;
            
            public const int Vernacular_P0_SignUp = 2131296847;
            
            public const int Vernacular_P0_SignUpwithFacebook = 2131296848;
            
            public const int Vernacular_P0_Signup = 2131296846;
            
            public const int Vernacular_P0_Skip = 2131296849;
            
            public const int Vernacular_P0_Sleep = 2131296850;
            
            public const int Vernacular_P0_SleepGoal = 2131296852;
            
            public const int Vernacular_P0_SleepMode = 2131296855;
            
            public const int Vernacular_P0_SleepSettings = 2131296856;
            
            public const int Vernacular_P0_SleepTime = 2131296857;
            
            public const int Vernacular_P0_Sleephasalreadybeenrecordedduringthistime46 = 2131296853;
            
            public const int Vernacular_P0_Sleephasbeenlogged = 2131296854;
            
            public const int Vernacular_P0_Slidethecoverovertheclasptoensure10asecurefit46 = 2131296858;
            
            public const int Vernacular_P0_Slidethepodintothewristbandorclip46Forthewristband44makesurethearrowispointingtowardstheclasp46 = 2131296859;
            
            public const int Vernacular_P0_Slidethepodintothewristbandwiththearrowonthepodparalleltothewristband46Then44slipthebandontoyourwrist46 = 2131296860;
            
            public const int Vernacular_P0_SmartSleepWindow = 2131296861;
            
            public const int Vernacular_P0_Sodium = 2131296863;
            
            public const int Vernacular_P0_Softkeyboard = 2131296864;
            
            public const int Vernacular_P0_Somethingwentwrong = 2131296865;
            
            public const int Vernacular_P0_Somethingwentwrongandyourautoworkoutsettingsweren39tabletobesaved44pleasetryagain46 = 2131296866;
            
            public const int Vernacular_P0_Sorry44somethingwentwrong46Thatfooditembedeletedrightnow46 = 2131296867;
            
            public const int Vernacular_P0_Sorry44somethingwentwrong46Thisworkoutcannotbedeletedrightnow46 = 2131296868;
            
            public const int Vernacular_P0_Standard = 2131296869;
            
            public const int Vernacular_P0_StartCalibration = 2131296870;
            
            public const int Vernacular_P0_Stats = 2131296871;
            
            public const int Vernacular_P0_StayconnectedwithyouriFitfriendsandinteractwiththemthroughoutthedaytovieweachother39sprogress46 = 2131296874;
            
            public const int Vernacular_P0_Steps = 2131296876;
            
            public const int Vernacular_P0_StepsGoal = 2131296877;
            
            public const int Vernacular_P0_Streetview = 2131296878;
            
            public const int Vernacular_P0_Stridehasbeensuccessfullyresettodefaultvalues = 2131296879;
            
            public const int Vernacular_P0_Success33 = 2131296880;
            
            public const int Vernacular_P0_Successful = 2131296882;
            
            public const int Vernacular_P0_Sugar = 2131296883;
            
            public const int Vernacular_P0_Sugars = 2131296884;
            
            public const int Vernacular_P0_Surname = 2131296886;
            
            public const int Vernacular_P0_Swipegestures = 2131296887;
            
            public const int Vernacular_P0_TAPTHEPEARICON10TOLOGCALORIES = 2131296889;
            
            public const int Vernacular_P0_TERMSOFUSE = 2131296891;
            
            public const int Vernacular_P0_THEPERFECTFIT = 2131296893;
            
            public const int Vernacular_P0_THU = 2131296908;
            
            public const int Vernacular_P0_TIMEINTERVAL58 = 2131296910;
            
            public const int Vernacular_P0_TRACKYOURWORKOUT = 2131296924;
            
            public const int Vernacular_P0_TROUBLESHOOTING = 2131296926;
            
            public const int Vernacular_P0_TUE = 2131296927;
            
            public const int Vernacular_P0_TURNONBLUETOOTHSYNC = 2131296928;
            
            public const int Vernacular_P0_Tellushowyouplanonwearingyourpodsowecanprovideyouwiththemostaccuratetrackinginformation46 = 2131296890;
            
            public const int Vernacular_P0_TheNationalSleepFoundationrecommendsbetween7459hoursofsleeppernight46Variousexpertsrecommend1044000stepsadayforanactiveandhealthylifestyle46Goalscanalwaysbeadjustedtofityourspecificneeds46 = 2131296892;
            
            public const int Vernacular_P0_Therequesttimedout46Pleasecheckyourinternetconnectionandtryagainlater = 2131296894;
            
            public const int Vernacular_P0_Therequesttimedoutwhilefetchingthefooddetails46Pleasecheckyourinternetconnectionandtryagainlater46 = 2131296895;
            
            public const int Vernacular_P0_Therequesttimedoutwhiletryingtochangethissetting46Pleasecheckyourinternetconnectionandtryagainlater46 = 2131296896;
            
            public const int Vernacular_P0_Therewasanerrorperformingthesearch46Pleasetryagainlater = 2131296897;
            
            public const int Vernacular_P0_Therewasanerrorretrievingthefooddetails46Pleasetryagainlater46 = 2131296898;
            
            public const int Vernacular_P0_Therewasaproblemdeletingthisitem46Pleasetryagainlater = 2131296899;
            
            public const int Vernacular_P0_Therewasaproblemfetchingtheselectedfooddetails46Pleasetryagainlater46 = 2131296900;
            
            public const int Vernacular_P0_Therewasaproblemsavingyourchange46Pleasetryagain46 = 2131296901;
            
            public const int Vernacular_P0_Therewasaproblemwithoneorbothofthevaluesentered46Previousvalueshavebeenrestored = 2131296902;
            
            public const int Vernacular_P0_Thesearchrequesttimedout46Pleasecheckyourinternetconnectionandtryagainlater = 2131296903;
            
            public const int Vernacular_P0_Thesearchtimedout46Pleasetryagainlater = 2131296904;
            
            public const int Vernacular_P0_Thespecifieddevicenotavailable = 2131296905;
            
            public const int Vernacular_P0_Thissettingcouldnotbechangedatthistime46Pleasecheckyourinternetconnectionandtryagainlater46 = 2131296906;
            
            public const int Vernacular_P0_Thiswillclearalldataonthedevicebeforetoday46Todeletetoday39sdata44youmusthardresetyourdevice46Doyouwanttocontinue63 = 2131296907;
            
            public const int Vernacular_P0_TimeFormat = 2131296909;
            
            public const int Vernacular_P0_Timeout = 2131296911;
            
            public const int Vernacular_P0_Tips = 2131296913;
            
            public const int Vernacular_P0_To = 2131296914;
            
            public const int Vernacular_P0_ToBed = 2131296915;
            
            public const int Vernacular_P0_Today = 2131296916;
            
            public const int Vernacular_P0_Toimprovetheaccuracyofyourtrackinginformation44calibrateyourdevicetomatchyourstride46 = 2131296917;
            
            public const int Vernacular_P0_TotalBurn = 2131296918;
            
            public const int Vernacular_P0_TotalCarb = 2131296919;
            
            public const int Vernacular_P0_TotalCarbohydrate = 2131296920;
            
            public const int Vernacular_P0_TotalFat = 2131296921;
            
            public const int Vernacular_P0_Trackeverystepyoutakeandmeasuretheexactdistanceyourdailyactivitiestakeyoueachday46 = 2131296922;
            
            public const int Vernacular_P0_Trackyourpillowtimeandrecordyoursleeppatternssoyouknowhowwellyou39resleepingeachnight46 = 2131296923;
            
            public const int Vernacular_P0_Troubleshooting = 2131296925;
            
            public const int Vernacular_P0_TurnonBluetoothtoallow34iFit34toconnecttoyourdevice = 2131296929;
            
            public const int Vernacular_P0_Typesomething = 2131296930;
            
            public const int Vernacular_P0_UNKNOWN = 2131296946;
            
            public const int Vernacular_P0_USER = 2131296958;
            
            public const int Vernacular_P0_UhOh33 = 2131296931;
            
            public const int Vernacular_P0_Unabletoconnectwithyourband46Pleasemakesurethatyourdevice39sBluetoothisonandyourband39ssyncison46Youmaywanttotryturningyourband39sBluetoothSyncoffandthenbackonagain46Ifitcontinuestofailyoumayneedtounlinkandreconnectyourdevice46 = 2131296932;
            
            public const int Vernacular_P0_Unabletoload = 2131296933;
            
            public const int Vernacular_P0_UnabletoloadFriends = 2131296934;
            
            public const int Vernacular_P0_UnabletoloadMessages = 2131296935;
            
            public const int Vernacular_P0_Unabletoloadmessagesfromserver = 2131296936;
            
            public const int Vernacular_P0_Unabletologactivityatthistime46Makesureyouareconnectedtotheinternet46 = 2131296937;
            
            public const int Vernacular_P0_UnabletostartCameraforScanning = 2131296938;
            
            public const int Vernacular_P0_Unabletosyncwithyourdevice46Pleasetryagain46 = 2131296939;
            
            public const int Vernacular_P0_Unabletoupdateleaderboard = 2131296940;
            
            public const int Vernacular_P0_Undefined = 2131296942;
            
            public const int Vernacular_P0_UnfortunatelyyourphoneisnotcompatiblewithiFitsmartfitnesstrackers46 = 2131296943;
            
            public const int Vernacular_P0_Units = 2131296944;
            
            public const int Vernacular_P0_Unknown = 2131296945;
            
            public const int Vernacular_P0_UnknownUser = 2131296947;
            
            public const int Vernacular_P0_UnlinkDevice = 2131296949;
            
            public const int Vernacular_P0_UnlinkandReconnect = 2131296948;
            
            public const int Vernacular_P0_UnsaturatedFat = 2131296950;
            
            public const int Vernacular_P0_Unsuccessful = 2131296951;
            
            public const int Vernacular_P0_Updated1230125dago = 2131296952;
            
            public const int Vernacular_P0_Updated1230125h1231125mago = 2131296953;
            
            public const int Vernacular_P0_Updated1230125mago = 2131296954;
            
            public const int Vernacular_P0_Updated1230125sago = 2131296955;
            
            public const int Vernacular_P0_User = 2131296957;
            
            public const int Vernacular_P0_UserSettings = 2131296964;
            
            public const int Vernacular_P0_Userisnull = 2131296959;
            
            public const int Vernacular_P0_Username = 2131296960;
            
            public const int Vernacular_P0_Usernamecannothavespaces = 2131296961;
            
            public const int Vernacular_P0_Usernamemustbeatleast4characters = 2131296962;
            
            public const int Vernacular_P0_UsernameorEmail = 2131296963;
            
            public const int Vernacular_P0_ViewAllNutritionFacts = 2131296965;
            
            public const int Vernacular_P0_ViewProfile = 2131296966;
            
            public const int Vernacular_P0_VitaminA = 2131296967;
            
            public const int Vernacular_P0_VitaminC = 2131296968;
            
            public const int Vernacular_P0_WALKING45currentstride5812301251231125 = 2131296972;
            
            public const int Vernacular_P0_WED = 2131296978;
            
            public const int Vernacular_P0_Waist = 2131296969;
            
            public const int Vernacular_P0_WakeUp = 2131296970;
            
            public const int Vernacular_P0_WakeUpTime = 2131296971;
            
            public const int Vernacular_P0_WeareunabletofindyouriFitActive46Pleasemakesureitisnearby44poweredon44syncisenabled44andtryagain = 2131296973;
            
            public const int Vernacular_P0_WearwithalriNor = 2131296975;
            
            public const int Vernacular_P0_WearwithiFitequipment = 2131296974;
            
            public const int Vernacular_P0_Webview45liveworkout = 2131296976;
            
            public const int Vernacular_P0_Webview45store = 2131296977;
            
            public const int Vernacular_P0_Week = 2131296979;
            
            public const int Vernacular_P0_Wefoundyourbandbutweareunabletopulldatafromit46Thiscanusuallybefixedbyhardresettingyourband46Seehelpfordetails46 = 2131296980;
            
            public const int Vernacular_P0_Weight = 2131296981;
            
            public const int Vernacular_P0_Whatdidyoudo63 = 2131296982;
            
            public const int Vernacular_P0_Whatdidyouhave63 = 2131296983;
            
            public const int Vernacular_P0_WillyouweariFitActivewhileusingthealriNorGPSapp63 = 2131296985;
            
            public const int Vernacular_P0_WillyouweariFitActivewhileusingyouriFittreadmill44bike44ellipticalorstrider63 = 2131296986;
            
            public const int Vernacular_P0_WokeUp = 2131296987;
            
            public const int Vernacular_P0_Workout = 2131296989;
            
            public const int Vernacular_P0_Workout47Activity = 2131296990;
            
            public const int Vernacular_P0_WorkoutCreationTime = 2131296991;
            
            public const int Vernacular_P0_Wristband = 2131296992;
            
            public const int Vernacular_P0_YOUHAD464646 = 2131297003;
            
            public const int Vernacular_P0_YOURBAND = 2131297010;
            
            public const int Vernacular_P0_Yes = 2131296994;
            
            public const int Vernacular_P0_Youarealreadyconnectedtoafitnessband = 2131296995;
            
            public const int Vernacular_P0_Youarealreadyconnectedtoafitnessband46Doyouwanttoconnecttoadifferentone63 = 2131296996;
            
            public const int Vernacular_P0_Youarenotloggedin = 2131296997;
            
            public const int Vernacular_P0_YouarenowconnectedtoyourActband4610Starttrackingyourcalories44activity44andsleep46 = 2131296998;
            
            public const int Vernacular_P0_YouarenowconnectedtoyourActiveband4610Starttrackingyourcalories44activity44andsleep46 = 2131296999;
            
            public const int Vernacular_P0_Youcannothavegonetobedafteryouwokeup33 = 2131297000;
            
            public const int Vernacular_P0_Youcompletedaworkout = 2131297001;
            
            public const int Vernacular_P0_Youhad = 2131297002;
            
            public const int Vernacular_P0_Youhavebeensuccessfullydisconnectedfromyourdevice46PulltosyncontheDashboardtoconnecttoanewdevice46 = 2131297004;
            
            public const int Vernacular_P0_Youhavesuccessfullyfollowedthisuser = 2131297005;
            
            public const int Vernacular_P0_Youhavesuccessfullyunfollowedthisuser = 2131297006;
            
            public const int Vernacular_P0_YoumayconnectwithyouriFitActdevicelaterbyrefreshingyourdataonthemaindashboardscreen = 2131297007;
            
            public const int Vernacular_P0_YoumayconnectwithyouriFitActivedevicelaterbyrefreshingyourdataonthemaindashboardscreen = 2131297008;
            
            public const int Vernacular_P0_Youmusthaveaninternetconnectiontologfood44pleasecheckyourinternetconnectionandtryagain46 = 2131297009;
            
            public const int Vernacular_P0_Yourcurrentsessionisnolongervalid46Pleaseloginagain46 = 2131297011;
            
            public const int Vernacular_P0_Yourdevicehasbeendisconnected = 2131297012;
            
            public const int Vernacular_P0_Yourvaluesareoutofrange46Yourstridelengthmustbebetween1230125and1231125 = 2131297013;
            
            public const int Vernacular_P0_Yourworkoutisbeingcreated46 = 2131297014;
            
            public const int Vernacular_P0_Yourworkoutneedstobelongerthanzerominutes33 = 2131297015;
            
            public const int Vernacular_P0_active = 2131296407;
            
            public const int Vernacular_P0_and = 2131296427;
            
            public const int Vernacular_P0_andagreedwiththe = 2131296428;
            
            public const int Vernacular_P0_barcode = 2131296447;
            
            public const int Vernacular_P0_breakfast = 2131296459;
            
            public const int Vernacular_P0_cal = 2131296462;
            
            public const int Vernacular_P0_cals = 2131296480;
            
            public const int Vernacular_P0_cm = 2131296497;
            
            public const int Vernacular_P0_completedaworkout = 2131296499;
            
            public const int Vernacular_P0_connecting = 2131296507;
            
            public const int Vernacular_P0_daysago = 2131296530;
            
            public const int Vernacular_P0_dinner = 2131296548;
            
            public const int Vernacular_P0_done = 2131296554;
            
            public const int Vernacular_P0_error = 2131296568;
            
            public const int Vernacular_P0_exercise = 2131296572;
            
            public const int Vernacular_P0_ft = 2131296599;
            
            public const int Vernacular_P0_g = 2131296600;
            
            public const int Vernacular_P0_gender = 2131296601;
            
            public const int Vernacular_P0_goal = 2131296607;
            
            public const int Vernacular_P0_h = 2131296620;
            
            public const int Vernacular_P0_had = 2131296621;
            
            public const int Vernacular_P0_hoursago = 2131296635;
            
            public const int Vernacular_P0_hr = 2131296639;
            
            public const int Vernacular_P0_iFitActiveband58 = 2131296641;
            
            public const int Vernacular_P0_iFitSupport = 2131296642;
            
            public const int Vernacular_P0_iFitwillcalculatetheapproximateamountofstepsyouwouldtakeeachtimeyourideyouriFitenabledexercisebikeorusethealriNorapp46 = 2131296643;
            
            public const int Vernacular_P0_iFitwillcreateequipment45basedworkoutstohelpyoureachyourgoals46WorkoutswillbeautomaticallyscheduledandavailableoniFitenabledequipment46 = 2131296644;
            
            public const int Vernacular_P0_in = 2131296646;
            
            public const int Vernacular_P0_itemloggedwithnutritionalinfo = 2131296653;
            
            public const int Vernacular_P0_itemsloggedwithnutritionalinfo = 2131296654;
            
            public const int Vernacular_P0_kg = 2131296658;
            
            public const int Vernacular_P0_km = 2131296659;
            
            public const int Vernacular_P0_lbs = 2131296662;
            
            public const int Vernacular_P0_lunch = 2131296682;
            
            public const int Vernacular_P0_m = 2131296683;
            
            public const int Vernacular_P0_match = 2131296688;
            
            public const int Vernacular_P0_meal = 2131296690;
            
            public const int Vernacular_P0_mg = 2131296699;
            
            public const int Vernacular_P0_mi = 2131296700;
            
            public const int Vernacular_P0_miles = 2131296701;
            
            public const int Vernacular_P0_minutesago = 2131296703;
            
            public const int Vernacular_P0_nutritioninfo = 2131296738;
            
            public const int Vernacular_P0_selectdevice = 2131296808;
            
            public const int Vernacular_P0_sendingbytes = 2131296819;
            
            public const int Vernacular_P0_servingsize = 2131296825;
            
            public const int Vernacular_P0_steps = 2131296875;
            
            public const int Vernacular_P0_syncing = 2131296888;
            
            public const int Vernacular_P0_times = 2131296912;
            
            public const int Vernacular_P0_undefined = 2131296941;
            
            public const int Vernacular_P0_uploading = 2131296956;
            
            public const int Vernacular_P0_when = 2131296984;
            
            public const int Vernacular_P0_workout = 2131296988;
            
            public const int Vernacular_P0_yearsago = 2131296993;
            
            public const int abc_action_bar_home_description = 2131296297;
            
            public const int abc_action_bar_home_description_format = 2131296298;
            
            public const int abc_action_bar_home_subtitle_description_format = 2131296299;
            
            public const int abc_action_bar_up_description = 2131296300;
            
            public const int abc_action_menu_overflow_description = 2131296301;
            
            public const int abc_action_mode_done = 2131296302;
            
            public const int abc_activity_chooser_view_see_all = 2131296303;
            
            public const int abc_activitychooserview_choose_application = 2131296304;
            
            public const int abc_searchview_description_clear = 2131296305;
            
            public const int abc_searchview_description_query = 2131296306;
            
            public const int abc_searchview_description_search = 2131296307;
            
            public const int abc_searchview_description_submit = 2131296308;
            
            public const int abc_searchview_description_voice = 2131296309;
            
            public const int abc_shareactionprovider_share_with = 2131296310;
            
            public const int abc_shareactionprovider_share_with_application = 2131296311;
            
            public const int abc_toolbar_collapse_description = 2131296312;
            
            public const int accept = 2131296258;
            
            public const int activation_code_if_applicable = 2131296359;
            
            public const int active = 2131296382;
            
            public const int advanced_startup_settings_screen_text = 2131296387;
            
            public const int advanced_startup_settings_screen_text_title = 2131296386;
            
            public const int already_have_an_account = 2131296356;
            
            public const int app_name = 2131296345;
            
            public const int cancel = 2131296369;
            
            public const int clear = 2131296370;
            
            public const int com_facebook_choose_friends = 2131296331;
            
            public const int com_facebook_dialogloginactivity_ok_button = 2131296314;
            
            public const int com_facebook_image_download_unknown_error = 2131296342;
            
            public const int com_facebook_internet_permission_error_message = 2131296335;
            
            public const int com_facebook_internet_permission_error_title = 2131296334;
            
            public const int com_facebook_like_button_liked = 2131296316;
            
            public const int com_facebook_like_button_not_liked = 2131296315;
            
            public const int com_facebook_loading = 2131296333;
            
            public const int com_facebook_loginview_cancel_action = 2131296322;
            
            public const int com_facebook_loginview_log_in_button = 2131296318;
            
            public const int com_facebook_loginview_log_out_action = 2131296321;
            
            public const int com_facebook_loginview_log_out_button = 2131296317;
            
            public const int com_facebook_loginview_logged_in_as = 2131296319;
            
            public const int com_facebook_loginview_logged_in_using_facebook = 2131296320;
            
            public const int com_facebook_logo_content_description = 2131296323;
            
            public const int com_facebook_nearby = 2131296332;
            
            public const int com_facebook_picker_done_button_text = 2131296330;
            
            public const int com_facebook_placepicker_subtitle_catetory_only_format = 2131296328;
            
            public const int com_facebook_placepicker_subtitle_format = 2131296327;
            
            public const int com_facebook_placepicker_subtitle_were_here_only_format = 2131296329;
            
            public const int com_facebook_requesterror_password_changed = 2131296338;
            
            public const int com_facebook_requesterror_permissions = 2131296340;
            
            public const int com_facebook_requesterror_reconnect = 2131296339;
            
            public const int com_facebook_requesterror_relogin = 2131296337;
            
            public const int com_facebook_requesterror_web_login = 2131296336;
            
            public const int com_facebook_tooltip_default = 2131296341;
            
            public const int com_facebook_usersettingsfragment_log_in_button = 2131296324;
            
            public const int com_facebook_usersettingsfragment_logged_in = 2131296325;
            
            public const int com_facebook_usersettingsfragment_not_logged_in = 2131296326;
            
            public const int common_android_wear_notification_needs_update_text = 2131296265;
            
            public const int common_android_wear_update_text = 2131296278;
            
            public const int common_android_wear_update_title = 2131296276;
            
            public const int common_google_play_services_enable_button = 2131296274;
            
            public const int common_google_play_services_enable_text = 2131296273;
            
            public const int common_google_play_services_enable_title = 2131296272;
            
            public const int common_google_play_services_error_notification_requested_by_msg = 2131296267;
            
            public const int common_google_play_services_install_button = 2131296271;
            
            public const int common_google_play_services_install_text_phone = 2131296269;
            
            public const int common_google_play_services_install_text_tablet = 2131296270;
            
            public const int common_google_play_services_install_title = 2131296268;
            
            public const int common_google_play_services_invalid_account_text = 2131296282;
            
            public const int common_google_play_services_invalid_account_title = 2131296281;
            
            public const int common_google_play_services_needs_enabling_title = 2131296266;
            
            public const int common_google_play_services_network_error_text = 2131296280;
            
            public const int common_google_play_services_network_error_title = 2131296279;
            
            public const int common_google_play_services_notification_needs_installation_title = 2131296263;
            
            public const int common_google_play_services_notification_needs_update_title = 2131296264;
            
            public const int common_google_play_services_notification_ticker = 2131296262;
            
            public const int common_google_play_services_unknown_issue = 2131296283;
            
            public const int common_google_play_services_unsupported_text = 2131296285;
            
            public const int common_google_play_services_unsupported_title = 2131296284;
            
            public const int common_google_play_services_update_button = 2131296286;
            
            public const int common_google_play_services_update_text = 2131296277;
            
            public const int common_google_play_services_update_title = 2131296275;
            
            public const int common_open_on_phone = 2131296289;
            
            public const int common_signin_button_text = 2131296287;
            
            public const int common_signin_button_text_long = 2131296288;
            
            public const int confirm_password = 2131296354;
            
            public const int create_account = 2131296360;
            
            public const int create_calendar_message = 2131296261;
            
            public const int create_calendar_title = 2131296260;
            
            public const int decline = 2131296259;
            
            public const int device_setup_screen_text = 2131296389;
            
            public const int device_setup_screen_text_title = 2131296388;
            
            public const int dismiss = 2131296384;
            
            public const int dont_have_your_device_yet = 2131296349;
            
            public const int edit = 2131296371;
            
            public const int email = 2131296352;
            
            public const int empty_name = 2131296362;
            
            public const int erase_fitness_band_warning = 2131296380;
            
            public const int facebook = 2131296348;
            
            public const int female = 2131296376;
            
            public const int ga_trackingId = 2131296343;
            
            public const int given_name = 2131296357;
            
            public const int hello = 2131296344;
            
            public const int history_empty = 2131296393;
            
            public const int i_have_a_device = 2131296346;
            
            public const int invalid_email = 2131296363;
            
            public const int invalid_fields = 2131296361;
            
            public const int library_name = 2131296313;
            
            public const int loading = 2131296377;
            
            public const int login = 2131296355;
            
            public const int male = 2131296375;
            
            public const int mr_media_route_button_content_description = 2131296291;
            
            public const int mr_media_route_chooser_searching = 2131296292;
            
            public const int mr_media_route_chooser_title = 2131296293;
            
            public const int mr_media_route_controller_disconnect = 2131296294;
            
            public const int mr_system_route_name = 2131296295;
            
            public const int mr_user_route_category_name = 2131296296;
            
            public const int net_calories = 2131296381;
            
            public const int new_str = 2131296372;
            
            public const int next_screen = 2131296385;
            
            public const int no_new_msg = 2131296392;
            
            public const int notifications = 2131296390;
            
            public const int ok = 2131296379;
            
            public const int password = 2131296353;
            
            public const int password_empty = 2131296365;
            
            public const int password_too_short = 2131296366;
            
            public const int passwords_do_not_match = 2131296367;
            
            public const int promo_code_format = 2131296378;
            
            public const int pull_to_sync = 2131296383;
            
            public const int redeem_code = 2131296368;
            
            public const int @set = 2131296373;
            
            public const int sign_up = 2131296347;
            
            public const int skip = 2131296374;
            
            public const int store_picture_message = 2131296257;
            
            public const int store_picture_title = 2131296256;
            
            public const int surname = 2131296358;
            
            public const int username = 2131296351;
            
            public const int username_or_email = 2131296350;
            
            public const int username_too_short = 2131296364;
            
            public const int view_profile = 2131296391;
            
            public const int wallet_buy_button_place_holder = 2131296290;
        }
    }
}
#pragma warning restore 1591
