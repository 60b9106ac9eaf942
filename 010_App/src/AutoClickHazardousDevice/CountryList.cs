/*
 * Holds a fixed table of country records and hands it out through one static property. CountryInfo
 * is a plain record of five strings, filled only by its constructor. CountryList builds one static
 * array of these records when its static fields are initialised and returns that same array from
 * Countries. No lookup, sorting or validation happens here, so any search by name, code, prefix or
 * culture is left to the caller and runs over the array in its stored order. The two types live in
 * different namespaces, and this using directive lets the SmartConnect code below name CountryInfo
 * without qualifying it.
 */
using AutoClickHazardousDevice;

namespace AutoClickHazardousDevice
{
    /// <summary>
    /// A record of five public, writable string fields with no validation. A null or empty argument
    /// is stored as given, and nothing stops later code from changing a field on an entry that
    /// other callers also hold.
    /// </summary>
    public class CountryInfo
    {
        /// <summary>
        /// Digits are stored without a plus sign or separators. The value is not unique across the
        /// table: "1809" is shared by many entries and "7" by several, so a prefix alone cannot
        /// pick out a single CountryInfo.
        /// </summary>
        public string PhonePrefix;

        /// <summary>
        /// A two-letter upper-case code, but not a unique key here. "AE" appears on three entries
        /// (United Arab Emirates, Abu Dhabi and Dubai), which differ only in EnglishName,
        /// CultureName and MobileCountryCode.
        /// </summary>
        public string IsoCode;

        /// <summary>
        /// The display name exactly as stored. Several entries use a local or bracketed form, such
        /// as "Deutschland" or "Aruba [NL]", so matching against a standard English name can miss.
        /// </summary>
        public string EnglishName;

        /// <summary>
        /// A culture tag string that mixes neutral names such as "en" or "fr" with region-specific
        /// ones such as "de-AT". It is never parsed here, so whether a name is accepted by
        /// CultureInfo is decided only where a caller uses it. Different entries can share one
        /// value, such as "ko-KR" on both Korea rows.
        /// </summary>
        public string CultureName;

        /// <summary>
        /// Kept as a string, and not every value is digits only: the Martinique row holds "340_1",
        /// distinct from Guadeloupe's "340". Code that parses this field as a number cannot assume
        /// the parse succeeds for every entry.
        /// </summary>
        public string MobileCountryCode;

        /// <summary>
        /// Parameter order differs from field declaration order: name, ISO code, phone prefix,
        /// mobile code, culture. For example, new CountryInfo("Afghanistan","AF","93","412","en")
        /// sets EnglishName "Afghanistan", IsoCode "AF", PhonePrefix "93", MobileCountryCode "412"
        /// and CultureName "en". Swapping two string arguments still compiles, so every table row
        /// must keep this order.
        /// </summary>
        public CountryInfo(string iEnglishName, string iIsoCode, string iPhonePrefix, string iMobileCountryCode, string cultureName)
        {
            // Each argument is copied straight into its matching field with no trimming or checks.
            // The five assignments are independent, so their order has no effect on the result.
            PhonePrefix = iPhonePrefix;
            IsoCode = iIsoCode;
            EnglishName = iEnglishName;
            MobileCountryCode = iMobileCountryCode;
            CultureName = cultureName;
        }
    }
}
namespace SmartConnect
{
    /// <summary>
    /// A static-only holder of the table. The instance constructor adds nothing, so callers reach
    /// the data through CountryList.Countries without creating an object.
    /// </summary>
    public class CountryList
    {
        #region Properties
        /// <summary>
        /// Returns the shared array itself, not a copy. An element replaced through Countries[i],
        /// or a field changed on a returned CountryInfo, is seen by every later reader for the life
        /// of the process. The array length is fixed by the initializer below, so adding a country
        /// means adding a row there.
        /// </summary>
        public static CountryInfo[] Countries
        {
            get
            {
                // Never null here, because the private static field is assigned in its declaration
                // before any access and no code in this class reassigns it.
                return countries;
            }
        }
        #endregion Properties
        #region Constructors
        /// <summary>
        /// An empty public constructor. Creating an instance has no effect on the static table and
        /// is not needed to read Countries.
        /// </summary>
        public CountryList()
        {
        }
        #endregion Constructors
        #region Fields
        /// <summary>
        /// The table is built once, when the class's static fields are initialised. Position in
        /// this array is the only order callers get. Rows run broadly by EnglishName but not
        /// strictly: "Deutschland" sits among the D entries, and "Abu Dhabi" and "Dubai" follow
        /// "United Arab Emirates". A caller that stops at the first match of a non-unique value,
        /// such as IsoCode "AE" or PhonePrefix "7", gets whichever such row comes earliest here, so
        /// reordering rows can change its result.
        /// </summary>
        private static CountryInfo[] countries = new CountryInfo[]{
											   new CountryInfo("Afghanistan","AF","93","412","en"), 
											   new CountryInfo("Albania","AL","355","276","sq"), 
											   new CountryInfo("Algeria","DZ","213","603","ar-DZ"), 
											   new CountryInfo("American Samoa [US]","AS","684","544","en"), 
											   new CountryInfo("Andorra","AD","376","213","en"), 
											   new CountryInfo("Angola","AO","244","631","en"), 
											   new CountryInfo("Anguilla [GB]","AI","1809","365","en"), 
											   new CountryInfo("Antigua & Barbuda","AG","1809","344","en"), 
											   new CountryInfo("Argentina","AR","54","722","es-AR"), 
											   new CountryInfo("Armenia","AM","7","283","hy-AM"), 
											   new CountryInfo("Aruba [NL]","AW","297","363","en"), 
											   new CountryInfo("Australia","AU","61","505","en-AU"), 
											   new CountryInfo("Austria (Oesterreich)","AT","43","232","de-AT"), 
											   new CountryInfo("Azerbaijan","AZ","994","400","az-AZ"), 
											   new CountryInfo("Bahamas","BS","1809","364","en-AU"), 
											   new CountryInfo("Bahrain","BH","973","426","ar-BH"), 
											   new CountryInfo("Bangladesh","BD","880","470","en"), 
											   new CountryInfo("Barbados","BB","1809","342","en"), 
											   new CountryInfo("Belarus","BY","7","257","be"), 
											   new CountryInfo("Belgium","BE","32","206","fr-BE"), 
											   new CountryInfo("Belize","BZ","501","702","en-BZ"), 
											   new CountryInfo("Benin","BJ","229","616","en"), 
											   new CountryInfo("Bermuda [GB]","BM","1809","350","en"), 
											   new CountryInfo("Bolivia","BO","591","736","es-BO"), 
											   new CountryInfo("Bosnia Hercegovina","BA","387","218","en"), 
											   new CountryInfo("Botswana","BW","267","652","en"), 
											   new CountryInfo("Brazil","BR","55","724","pt-BR"), 
											   new CountryInfo("Brunei Darussalam","BN","673","528","ms-BN"), 
											   new CountryInfo("Bulgaria","BG","359","284","bg"), 
											   new CountryInfo("Burkina Faso","BF","226","613","en"), 
											   new CountryInfo("Burundi","BI","257","642","en"), 
											   new CountryInfo("Cambodia","KH","855","456","en"), 
											   new CountryInfo("Cameroon","CM","237","624","en"), 
											   new CountryInfo("Canada","CA","1","302","en-CA"), 
											   new CountryInfo("Cape Verde","CV","238","625","en-CA"), 
											   new CountryInfo("Cayman Isl. [GB]","KY","1809","346","en"), 
											   new CountryInfo("Central African Republic","CF","236","623","en"), 
											   new CountryInfo("Chile","CL","56","730","es-CL"), 
											   new CountryInfo("China, People's Rep of","CN","86","460","zh-CHS"), 
											   new CountryInfo("Colombia","CO","57","732","es-CO"), 
											   new CountryInfo("Comoros, Fed.Islamic Rep.","KM","269","654","en"), 
											   new CountryInfo("Congo, Republic","CG","242","629","en"), 
											   new CountryInfo("Congo, Democratic Republic","CD","243","630","en"), 
											   new CountryInfo("Cook Islands [NZ]","CK","682","548","en"), 
											   new CountryInfo("Costa Rica","CR","506","712","es-CR"), 
											   new CountryInfo("Cote d'Ivoire (Ivory Coast)","CI","225","612","en"), 
											   new CountryInfo("Croatia (Hrvatska)","HR","385","219","hr-HR"), 
											   new CountryInfo("Cuba","CU","53","368","en"), 
											   new CountryInfo("Cyprus","CY","357","280","en"), 
											   new CountryInfo("Czech Republic","CZ","42","230","cs-CZ"), 
											   new CountryInfo("Denmark","DK","45","238","da-DK"), 
											   new CountryInfo("Deutschland","DE","49","262","de-DE"), 
											   new CountryInfo("Djibouti","DJ","253","638","en"), 
											   new CountryInfo("Dominica","DM","1809","366","es-DO"), 
											   new CountryInfo("Dominican Republic","DO","1809","370","es-DO"), 
											   new CountryInfo("Ecuador","EC","593","740","es-EC"), 
											   new CountryInfo("Egypt","EG","20","602","ar-EG"), 
											   new CountryInfo("El Salvador","SV","503","706","es-SV"), 
											   new CountryInfo("Equatorial Guinea","GQ","240","627","en"), 
											   new CountryInfo("Eritrea","ER","291","657","en"), 
											   new CountryInfo("Estonia","EE","372","248","et-EE"), 
											   new CountryInfo("Ethiopia","ET","251","636","en"), 
											   new CountryInfo("Faroe I. [DK] (Foeroyar)","FO","298","288","fo-FO"), 
											   new CountryInfo("Fiji","FJ","679","542","en"), 
											   new CountryInfo("Finland","FI","358","244","fi-FI"), 
											   new CountryInfo("France","FR","33","208","fr-FR"), 
											   new CountryInfo("Gabon","GA","241","628","en"), 
											   new CountryInfo("Gambia","GM","220","607","en"), 
											   new CountryInfo("Georgia","GE","995","282","ka-GE"), 
											   new CountryInfo("Ghana","GH","233","620","en"), 
											   new CountryInfo("Gibraltar [GB]","GI","350","266","en"), 
											   new CountryInfo("Greece","GR","30","202","el-GR"), 
											   new CountryInfo("Greenland [DK]","GL","299","290","en"), 
											   new CountryInfo("Grenada","GD","1809","352","en"), 
											   new CountryInfo("Guadeloupe [FR] D.O.M.","GP","590","340","fr"), 
											   new CountryInfo("Guam [US]","GU","671","535","en"), 
											   new CountryInfo("Guatemala","GT","502","704","es-GT"), 
											   new CountryInfo("Guinea","GN","224","611","en"), 
											   new CountryInfo("Guinea-Bissau","GW","245","632","en"), 
											   new CountryInfo("Guyana","GY","592","738","en"), 
											   new CountryInfo("Guyana [FR] D.O.M.","GF","594","742","fr"), 
											   new CountryInfo("Haiti","HT","509","372","en"), 
											   new CountryInfo("Honduras","HN","504","708","es-HN"), 
											   new CountryInfo("Hong Kong [CN]","HK","852","454","zh-HK"), 
											   new CountryInfo("Hungary","HU","36","216","hu-HU"), 
											   new CountryInfo("Iceland","IS","354","274","is-IS"), 
											   new CountryInfo("India","IN","91","404","hi-IN"), 
											   new CountryInfo("Indonesia","ID","62","510","id-ID"), 
											   new CountryInfo("Iran","IR","98","432","fa-IR"), 
											   new CountryInfo("Iraq","IQ","964","418","ar-IQ"), 
											   new CountryInfo("Ireland (Eire)","IE","353","272","en-IE"), 
											   new CountryInfo("Israel","IL","972","425","he-IL"), 
											   new CountryInfo("Italy","IT","39","222","it-IT"), 
											   new CountryInfo("Jamaica","JM","1809","338","en-JM"), 
											   new CountryInfo("Japan","JP","81","440","ja-JP"), 
											   new CountryInfo("Jordan","JO","962","416","ar-JO"), 
											   new CountryInfo("Kazakhstan","KZ","7","401","kk-KZ"), 
											   new CountryInfo("Kenya","KE","254","639","sw-KE"), 
											   new CountryInfo("Kiribati","KI","686","545","en"), 
											   new CountryInfo("Korea, Dem. People's Rep.","KP","850","467","ko-KR"), 
											   new CountryInfo("Korea, Rep. of","KR","82","450","ko-KR"), 
											   new CountryInfo("Kuwait","KW","965","419","ar-KW"), 
											   new CountryInfo("Kyrgyz Republic","KG","996","437","ky-KG"), 
											   new CountryInfo("Laos","LA","856","457","en"), 
											   new CountryInfo("Latvia","LV","371","247","lv-LV"), 
											   new CountryInfo("Lebanon","LB","961","415","ar-LB"), 
											   new CountryInfo("Lesotho","LS","266","651","en"), 
											   new CountryInfo("Liberia","LR","231","618","en"), 
											   new CountryInfo("Libyan Arab Jamahiriya","LY","218","606","ar-LY"), 
											   new CountryInfo("Liechtenstein","LI","4175","295","de-LI"), 
											   new CountryInfo("Lithuania","LT","370","246","lt-LT"), 
											   new CountryInfo("Luxembourg","LU","352","270","fr-LU"), 
											   new CountryInfo("Macao [CN]","MO","853","455","zh-MO"), 
											   new CountryInfo("Macedonia","MK","389","294","mk-MK"), 
											   new CountryInfo("Madagascar","MG","261","646","en"), 
											   new CountryInfo("Malawi","MW","265","650","en"), 
											   new CountryInfo("Malaysia","MY","60","502","ms-MY"), 
											   new CountryInfo("Maldives","MV","960","472","div-MV"), 
											   new CountryInfo("Mali","ML","223","610","en"), 
											   new CountryInfo("Malta","MT","356","278","en"), 
											   new CountryInfo("Mariana Islands [US], No.","MP","670","534","en"), 
											   new CountryInfo("Martinique [FR] D.O.M.","MQ","596","340_1","fr"), 
											   new CountryInfo("Mauritania","MR","222","609","en"), 
											   new CountryInfo("Mauritius","MU","230","617","en"), 
											   new CountryInfo("Mexico","MX","52","334","es-MX"), 
											   new CountryInfo("Micronesia, Federated States","FM","691","550","en"), 
											   new CountryInfo("Moldova","MD","373","259","en"), 
											   new CountryInfo("Monaco","MC","3393","212","fr-MC"), 
											   new CountryInfo("Mongolia","MN","976","428","mn-MN"), 
											   new CountryInfo("Montserrat [GB]","MS","1809","354","en"), 
											   new CountryInfo("Morocco","MA","212","604","en"), 
											   new CountryInfo("Mozambique","MZ","258","643","en"), 
											   new CountryInfo("Myanmar","MM","95","414","en"), 
											   new CountryInfo("Namibia","NA","264","649","en"), 
											   new CountryInfo("Nauru","NR","674","536","en"), 
											   new CountryInfo("Nepal","NP","977","429","en"), 
											   new CountryInfo("Netherlands","NL","31","204","nl-NL"), 
											   new CountryInfo("Netherlands Antilles [NL]","AN","599","362","nl"), 
											   new CountryInfo("Nouv. Caledonie [FR] T.O.M.","NC","687","546","fr"), 
											   new CountryInfo("New Zealand","NZ","64","530","en-NZ"), 
											   new CountryInfo("Nicaragua","NI","505","710","es-NI"), 
											   new CountryInfo("Niger","NE","227","614","en"), 
											   new CountryInfo("Nigeria","NG","234","621","en"), 
											   new CountryInfo("Norway","NO","47","242","nn-NO"), 
											   new CountryInfo("Oman","OM","968","422","ar-OM"), 
											   new CountryInfo("Pakistan","PK","92","410","ur-PK"), 
											   new CountryInfo("Panama","PA","507","714","es-PA"), 
											   new CountryInfo("Papua New Guinea","PG","675","537","en"), 
											   new CountryInfo("Paraguay","PY","595","744","en"), 
											   new CountryInfo("Peru","PE","51","716","es-PE"), 
											   new CountryInfo("Philippines","PH","63","515","en-PH"), 
											   new CountryInfo("Poland","PL","48","260","pl-PL"), 
											   new CountryInfo("Polynesie Franc. [FR] T.O.M.","PF","689","547","fr"), 
											   new CountryInfo("Portugal","PT","351","268","pt-PT"), 
											   new CountryInfo("Puerto Rico [US]","PR","1809","330","en"), 
											   new CountryInfo("Qatar","QA","974","427","ar-QA"), 
											   new CountryInfo("Reunion [FR] D.O.M.","RE","262","647","fr"), 
											   new CountryInfo("Romania","RO","40","226","ro-RO"), 
											   new CountryInfo("Russian Federation","RU","7","250","ru-RU"), 
											   new CountryInfo("Rwanda","RW","250","635","en"), 
											   new CountryInfo("Saint Kitts & Nevis","KN","1809","356","en"), 
											   new CountryInfo("Saint Lucia","LC","1809","358","en"), 
											   new CountryInfo("St. Pierre & Miquelon [FR]","PM","508","308","fr"), 
											   new CountryInfo("Saint Vincent & Grenadines","VC","1809","360","en"), 
											   new CountryInfo("San Marino","SM","378","292","it-IT"), 
											   new CountryInfo("Sao Tome & Principe","ST","239","626","en"), 
											   new CountryInfo("Saudi Arabia","SA","966","420","ar-SA"), 
											   new CountryInfo("Schweiz, Suisse, Svizzera","CH","41","228","en"), 
											   new CountryInfo("Senegal","SN","221","608","en"), 
											   new CountryInfo("Seychelles","SC","248","633","en"), 
											   new CountryInfo("Sierra Leone","SL","232","619","en"), 
											   new CountryInfo("Singapore","SG","65","525","zh-SG"), 
											   new CountryInfo("Slovakia","SK","42","231","sk-SK"), 
											   new CountryInfo("Slovenia","SI","386","293","sl-SI"), 
											   new CountryInfo("Solomon Islands","SB","677","540","en"), 
											   new CountryInfo("Somalia","SO","252","637","en"), 
											   new CountryInfo("South Africa, Rep. of","ZA","27","655","af-ZA"), 
											   new CountryInfo("Spain","ES","34","214","es-ES"), 
											   new CountryInfo("Sri Lanka (Ceylon)","LK","94","413","en"), 
											   new CountryInfo("Sudan","SD","249","634","en"), 
											   new CountryInfo("Surinam","SR","597","746","en"), 
											   new CountryInfo("Swaziland","SZ","268","653","en"), 
											   new CountryInfo("Sweden","SE","46","240","sv-SE"), 
											   new CountryInfo("Syria","SY","963","417","syr-SY"), 
											   new CountryInfo("Tajikistan","TJ","7","436","en"), 
											   new CountryInfo("Taiwan (Republic of China)","TW","886","466","zh-TW"), 
											   new CountryInfo("Tanzania (and Zanzibar)","TZ","255","640","en"), 
											   new CountryInfo("Tchad","TD","235","622","en"), 
											   new CountryInfo("Thailand","TH","66","520","th-TH"), 
											   new CountryInfo("Togo","TG","228","615","en"), 
											   new CountryInfo("Tonga","TO","676","539","en"), 
											   new CountryInfo("Trinidad & Tobago","TT","1809","374","en-TT"), 
											   new CountryInfo("Tunisia","TN","216","605","ar-TN"), 
											   new CountryInfo("Turkey","TR","90","286","tr-TR"), 
											   new CountryInfo("Turkmenistan","TM","7","438","en"), 
											   new CountryInfo("Turks & Caicos [GB]","TC","1809","376","en"), 
											   new CountryInfo("U.S.A.","US","1","310","en-US"), 
											   new CountryInfo("Uganda","UG","256","641","en"), 
											   new CountryInfo("Ukraine","UA","7","255","uk-UA"), 
											   new CountryInfo("United Arab Emirates","AE","971","424","ar-AE"), 
											   new CountryInfo("Abu Dhabi","AE","971","430","ar"), 
											   new CountryInfo("Dubai","AE","971","431","ar"), 
											   new CountryInfo("United Kingdom of Gr.Britain","GB","44","234","en-GB"), 
											   new CountryInfo("Uruguay","UY","598","748","es-UY"), 
											   new CountryInfo("Uzbekistan","UZ","7","434","uz"), 
											   new CountryInfo("Vanuatu","VU","678","541","en"), 
											   new CountryInfo("Vatican City State","VA","379","225","it-IT"), 
											   new CountryInfo("Venezuela","VE","58","734","es-VE"), 
											   new CountryInfo("Viet Nam","VN","84","452","vi-VN"), 
											   new CountryInfo("Virgin Islands [GB]","VG","1809","348","en"), 
											   new CountryInfo("Virgin Islands [US]","VI","1809","332","en"), 
											   new CountryInfo("Wallis & Futuna","WF","681","543","fr"), 
											   new CountryInfo("Western Samoa","WS","685","549","en"), 
											   new CountryInfo("Yemen, Rep.","YE","967","421","ar-YE"), 
											   new CountryInfo("Yugoslavia","YU","381","220","mk"), 
											   new CountryInfo("Zambia","ZM","260","645","en"), 
											   new CountryInfo("Zimbabwe","ZW","263","648","en-ZW"), 
										   };
        #endregion Fields
    }
}
