[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
internal sealed class ResourceStrings3 {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    internal ResourceStrings3() {
    }
    
    internal static global::System.Resources.ResourceManager GetResourceManager() {
        if ((resourceMan == null)) {
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(ResourceKeyDecoder.Decode(1927227935), typeof(ResourceStrings3).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }
    
    internal static global::System.Globalization.CultureInfo GetResourceCulture() {
        return resourceCulture;
    }
    
    internal static void SetResourceCulture(global::System.Globalization.CultureInfo culture) {
        resourceCulture = culture;
    }
    
    internal static string GetMessage001() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233287), resourceCulture);
    }
    
    internal static string GetMessage002() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233330), resourceCulture);
    }
    
    internal static string GetMessage003() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233312), resourceCulture);
    }
    
    internal static string GetMessage004() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233361), resourceCulture);
    }
    
    internal static string GetMessage005() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233359), resourceCulture);
    }
    
    internal static string GetMessage006() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233405), resourceCulture);
    }
    
    internal static string GetMessage007() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233386), resourceCulture);
    }
    
    internal static string GetMessage008() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233432), resourceCulture);
    }
    
    internal static string GetMessage009() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233417), resourceCulture);
    }
    
    internal static string GetMessage010() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233415), resourceCulture);
    }
    
    internal static string GetMessage011() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233460), resourceCulture);
    }
    
    internal static string GetMessage012() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233442), resourceCulture);
    }
    
    internal static string GetMessage013() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233491), resourceCulture);
    }
    
    internal static string GetMessage014() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233486), resourceCulture);
    }
    
    internal static string GetMessage015() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233532), resourceCulture);
    }
    
    internal static string GetMessage016() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233517), resourceCulture);
    }
    
    internal static string GetMessage017() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233050), resourceCulture);
    }
    
    internal static string GetMessage018() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233034), resourceCulture);
    }
    
    internal static string GetMessage019() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233080), resourceCulture);
    }
    
    internal static string GetMessage020() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233065), resourceCulture);
    }
    
    internal static string GetMessage021() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233063), resourceCulture);
    }
    
    internal static string GetMessage022() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233108), resourceCulture);
    }
    
    internal static string GetMessage023() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233093), resourceCulture);
    }
    
    internal static string GetMessage024() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233141), resourceCulture);
    }
    
    internal static string GetMessage025() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233123), resourceCulture);
    }
    
    internal static string GetMessage026() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233168), resourceCulture);
    }
    
    internal static string GetMessage027() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233166), resourceCulture);
    }
    
    internal static string GetMessage028() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233210), resourceCulture);
    }
    
    internal static string GetMessage029() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233193), resourceCulture);
    }
    
    internal static string GetMessage030() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233188), resourceCulture);
    }
    
    internal static string GetMessage031() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233234), resourceCulture);
    }
    
    internal static string GetMessage032() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233230), resourceCulture);
    }
    
    internal static string GetMessage033() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233277), resourceCulture);
    }
    
    internal static string GetMessage034() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233257), resourceCulture);
    }
    
    internal static string GetMessage035() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233252), resourceCulture);
    }
    
    internal static string GetMessage036() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232784), resourceCulture);
    }
    
    internal static string GetMessage037() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232783), resourceCulture);
    }
    
    internal static string GetMessage038() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232827), resourceCulture);
    }
    
    internal static string GetMessage039() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232822), resourceCulture);
    }
    
    internal static string GetMessage040() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232802), resourceCulture);
    }
    
    internal static string GetMessage041() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232849), resourceCulture);
    }
    
    internal static string GetMessage042() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232845), resourceCulture);
    }
    
    internal static string GetMessage043() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232888), resourceCulture);
    }
    
    internal static string GetMessage044() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232865), resourceCulture);
    }
    
    internal static string GetMessage045() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232905), resourceCulture);
    }
    
    internal static string GetMessage046() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232952), resourceCulture);
    }
    
    internal static string GetMessage047() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232938), resourceCulture);
    }
    
    internal static string GetMessage048() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232989), resourceCulture);
    }
    
    internal static string GetMessage049() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232975), resourceCulture);
    }
    
    internal static string GetMessage050() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927233022), resourceCulture);
    }
    
    internal static string GetMessage051() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232992), resourceCulture);
    }
    
    internal static string GetMessage052() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232543), resourceCulture);
    }
    
    internal static string GetMessage053() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232525), resourceCulture);
    }
    
    internal static string GetMessage054() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232568), resourceCulture);
    }
    
    internal static string GetMessage055() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232566), resourceCulture);
    }
    
    internal static string GetMessage056() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232549), resourceCulture);
    }
    
    internal static string GetMessage057() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232595), resourceCulture);
    }
    
    internal static string GetMessage058() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232590), resourceCulture);
    }
    
    internal static string GetMessage059() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232636), resourceCulture);
    }
    
    internal static string GetMessage060() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232619), resourceCulture);
    }
    
    internal static string GetMessage061() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232665), resourceCulture);
    }
    
    internal static string GetMessage062() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232660), resourceCulture);
    }
    
    internal static string GetMessage063() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232642), resourceCulture);
    }
    
    internal static string GetMessage064() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232691), resourceCulture);
    }
    
    internal static string GetMessage065() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232675), resourceCulture);
    }
    
    internal static string GetMessage066() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232720), resourceCulture);
    }
    
    internal static string GetMessage067() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232704), resourceCulture);
    }
    
    internal static string GetMessage068() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232753), resourceCulture);
    }
    
    internal static string GetMessage069() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232737), resourceCulture);
    }
    
    internal static string GetMessage070() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232286), resourceCulture);
    }
    
    internal static string GetMessage071() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232270), resourceCulture);
    }
    
    internal static string GetMessage072() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232318), resourceCulture);
    }
    
    internal static string GetMessage073() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232289), resourceCulture);
    }
    
    internal static string GetMessage074() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232337), resourceCulture);
    }
    
    internal static string GetMessage075() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232320), resourceCulture);
    }
    
    internal static string GetMessage076() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232368), resourceCulture);
    }
    
    internal static string GetMessage077() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232355), resourceCulture);
    }
    
    internal static string GetMessage078() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232403), resourceCulture);
    }
    
    internal static string GetMessage079() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232386), resourceCulture);
    }
    
    internal static string GetMessage080() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232434), resourceCulture);
    }
    
    internal static string GetMessage081() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232421), resourceCulture);
    }
    
    internal static string GetMessage082() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232469), resourceCulture);
    }
    
    internal static string GetMessage083() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232452), resourceCulture);
    }
    
    internal static string GetMessage084() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232500), resourceCulture);
    }
    
    internal static string GetMessage085() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232487), resourceCulture);
    }
    
    internal static string GetMessage086() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232023), resourceCulture);
    }
    
    internal static string GetMessage087() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232006), resourceCulture);
    }
    
    internal static string GetMessage088() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232054), resourceCulture);
    }
    
    internal static string GetMessage089() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232089), resourceCulture);
    }
    
    internal static string GetMessage090() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232086), resourceCulture);
    }
    
    internal static string GetMessage091() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232070), resourceCulture);
    }
    
    internal static string GetMessage092() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232105), resourceCulture);
    }
    
    internal static string GetMessage093() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232155), resourceCulture);
    }
    
    internal static string GetMessage094() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232150), resourceCulture);
    }
    
    internal static string GetMessage095() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232132), resourceCulture);
    }
    
    internal static string GetMessage096() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232178), resourceCulture);
    }
    
    internal static string GetMessage097() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232163), resourceCulture);
    }
    
    internal static string GetMessage098() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232209), resourceCulture);
    }
    
    internal static string GetMessage099() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232207), resourceCulture);
    }
    
    internal static string GetMessage100() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232252), resourceCulture);
    }
    
    internal static string GetMessage101() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927232234), resourceCulture);
    }
    
    internal static string GetMessage102() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231771), resourceCulture);
    }
    
    internal static string GetMessage103() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231755), resourceCulture);
    }
    
    internal static string GetMessage104() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231802), resourceCulture);
    }
    
    internal static string GetMessage105() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231787), resourceCulture);
    }
    
    internal static string GetMessage106() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231782), resourceCulture);
    }
    
    internal static string GetMessage107() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231829), resourceCulture);
    }
    
    internal static string GetMessage108() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231811), resourceCulture);
    }
    
    internal static string GetMessage109() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231859), resourceCulture);
    }
    
    internal static string GetMessage110() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231843), resourceCulture);
    }
    
    internal static string GetMessage111() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231890), resourceCulture);
    }
    
    internal static string GetMessage112() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231874), resourceCulture);
    }
    
    internal static string GetMessage113() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231922), resourceCulture);
    }
    
    internal static string GetMessage114() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231906), resourceCulture);
    }
    
    internal static string GetMessage115() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231954), resourceCulture);
    }
    
    internal static string GetMessage116() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231938), resourceCulture);
    }
    
    internal static string GetMessage117() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231986), resourceCulture);
    }
    
    internal static string GetMessage118() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231970), resourceCulture);
    }
    
    internal static string GetMessage119() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231509), resourceCulture);
    }
    
    internal static string GetMessage120() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231495), resourceCulture);
    }
    
    internal static string GetMessage121() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231529), resourceCulture);
    }
    
    internal static string GetMessage122() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231579), resourceCulture);
    }
    
    internal static string GetMessage123() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231565), resourceCulture);
    }
    
    internal static string GetMessage124() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231615), resourceCulture);
    }
    
    internal static string GetMessage125() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231584), resourceCulture);
    }
    
    internal static string GetMessage126() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231637), resourceCulture);
    }
    
    internal static string GetMessage127() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231622), resourceCulture);
    }
    
    internal static string GetMessage128() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231659), resourceCulture);
    }
    
    internal static string GetMessage129() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231708), resourceCulture);
    }
    
    internal static string GetMessage130() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231681), resourceCulture);
    }
    
    internal static string GetMessage131() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231731), resourceCulture);
    }
    
    internal static string GetMessage132() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231717), resourceCulture);
    }
    
    internal static string GetMessage133() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231255), resourceCulture);
    }
    
    internal static string GetMessage134() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231288), resourceCulture);
    }
    
    internal static string GetMessage135() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231274), resourceCulture);
    }
    
    internal static string GetMessage136() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231327), resourceCulture);
    }
    
    internal static string GetMessage137() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231308), resourceCulture);
    }
    
    internal static string GetMessage138() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231356), resourceCulture);
    }
    
    internal static string GetMessage139() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231340), resourceCulture);
    }
    
    internal static string GetMessage140() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231391), resourceCulture);
    }
    
    internal static string GetMessage141() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231375), resourceCulture);
    }
    
    internal static string GetMessage142() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231422), resourceCulture);
    }
    
    internal static string GetMessage143() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231406), resourceCulture);
    }
    
    internal static string GetMessage144() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231441), resourceCulture);
    }
    
    internal static string GetMessage145() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231425), resourceCulture);
    }
    
    internal static string GetMessage146() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231472), resourceCulture);
    }
    
    internal static string GetMessage147() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231456), resourceCulture);
    }
    
    internal static string GetMessage148() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230995), resourceCulture);
    }
    
    internal static string GetMessage149() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230979), resourceCulture);
    }
    
    internal static string GetMessage150() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231026), resourceCulture);
    }
    
    internal static string GetMessage151() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231010), resourceCulture);
    }
    
    internal static string GetMessage152() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231061), resourceCulture);
    }
    
    internal static string GetMessage153() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231045), resourceCulture);
    }
    
    internal static string GetMessage154() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231092), resourceCulture);
    }
    
    internal static string GetMessage155() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231076), resourceCulture);
    }
    
    internal static string GetMessage156() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231127), resourceCulture);
    }
    
    internal static string GetMessage157() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231111), resourceCulture);
    }
    
    internal static string GetMessage158() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231158), resourceCulture);
    }
    
    internal static string GetMessage159() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231142), resourceCulture);
    }
    
    internal static string GetMessage160() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231177), resourceCulture);
    }
    
    internal static string GetMessage161() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231225), resourceCulture);
    }
    
    internal static string GetMessage162() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927231208), resourceCulture);
    }
    
    internal static string GetMessage163() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230744), resourceCulture);
    }
    
    internal static string GetMessage164() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230731), resourceCulture);
    }
    
    internal static string GetMessage165() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230779), resourceCulture);
    }
    
    internal static string GetMessage166() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230762), resourceCulture);
    }
    
    internal static string GetMessage167() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230810), resourceCulture);
    }
    
    internal static string GetMessage168() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230797), resourceCulture);
    }
    
    internal static string GetMessage169() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230845), resourceCulture);
    }
    
    internal static string GetMessage170() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230828), resourceCulture);
    }
    
    internal static string GetMessage171() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230876), resourceCulture);
    }
    
    internal static string GetMessage172() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230863), resourceCulture);
    }
    
    internal static string GetMessage173() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230911), resourceCulture);
    }
    
    internal static string GetMessage174() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230894), resourceCulture);
    }
    
    internal static string GetMessage175() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230942), resourceCulture);
    }
    
    internal static string GetMessage176() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230913), resourceCulture);
    }
    
    internal static string GetMessage177() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230961), resourceCulture);
    }
    
    internal static string GetMessage178() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230944), resourceCulture);
    }
    
    internal static string GetMessage179() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230480), resourceCulture);
    }
    
    internal static string GetMessage180() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230467), resourceCulture);
    }
    
    internal static string GetMessage181() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230512), resourceCulture);
    }
    
    internal static string GetMessage182() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230496), resourceCulture);
    }
    
    internal static string GetMessage183() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230558), resourceCulture);
    }
    
    internal static string GetMessage184() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230543), resourceCulture);
    }
    
    internal static string GetMessage185() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230588), resourceCulture);
    }
    
    internal static string GetMessage186() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927227961), resourceCulture);
    }
    
    internal static string GetMessage187() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230574), resourceCulture);
    }
    
    internal static string GetMessage188() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230608), resourceCulture);
    }
    
    internal static string GetMessage189() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230594), resourceCulture);
    }
    
    internal static string GetMessage190() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230647), resourceCulture);
    }
    
    internal static string GetMessage191() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230680), resourceCulture);
    }
    
    internal static string GetMessage192() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230669), resourceCulture);
    }
    
    internal static string GetMessage193() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230718), resourceCulture);
    }
    
    internal static string GetMessage194() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230691), resourceCulture);
    }
    
    internal static string GetMessage195() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230228), resourceCulture);
    }
    
    internal static string GetMessage196() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230214), resourceCulture);
    }
    
    internal static string GetMessage197() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230251), resourceCulture);
    }
    
    internal static string GetMessage198() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230300), resourceCulture);
    }
    
    internal static string GetMessage199() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230273), resourceCulture);
    }
    
    internal static string GetMessage200() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230322), resourceCulture);
    }
    
    internal static string GetMessage201() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230307), resourceCulture);
    }
    
    internal static string GetMessage202() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230355), resourceCulture);
    }
    
    internal static string GetMessage203() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230337), resourceCulture);
    }
    
    internal static string GetMessage204() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230397), resourceCulture);
    }
    
    internal static string GetMessage205() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230376), resourceCulture);
    }
    
    internal static string GetMessage206() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230372), resourceCulture);
    }
    
    internal static string GetMessage207() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230419), resourceCulture);
    }
    
    internal static string GetMessage208() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230415), resourceCulture);
    }
    
    internal static string GetMessage209() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230458), resourceCulture);
    }
    
    internal static string GetMessage210() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230454), resourceCulture);
    }
    
    internal static string GetMessage211() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230437), resourceCulture);
    }
    
    internal static string GetMessage212() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229969), resourceCulture);
    }
    
    internal static string GetMessage213() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229964), resourceCulture);
    }
    
    internal static string GetMessage214() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230008), resourceCulture);
    }
    
    internal static string GetMessage215() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230007), resourceCulture);
    }
    
    internal static string GetMessage216() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229987), resourceCulture);
    }
    
    internal static string GetMessage217() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230046), resourceCulture);
    }
    
    internal static string GetMessage218() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230026), resourceCulture);
    }
    
    internal static string GetMessage219() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230073), resourceCulture);
    }
    
    internal static string GetMessage220() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230069), resourceCulture);
    }
    
    internal static string GetMessage221() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230048), resourceCulture);
    }
    
    internal static string GetMessage222() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230108), resourceCulture);
    }
    
    internal static string GetMessage223() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230091), resourceCulture);
    }
    
    internal static string GetMessage224() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230087), resourceCulture);
    }
    
    internal static string GetMessage225() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230130), resourceCulture);
    }
    
    internal static string GetMessage226() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230126), resourceCulture);
    }
    
    internal static string GetMessage227() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230173), resourceCulture);
    }
    
    internal static string GetMessage228() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230153), resourceCulture);
    }
    
    internal static string GetMessage229() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230148), resourceCulture);
    }
    
    internal static string GetMessage230() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230192), resourceCulture);
    }
    
    internal static string GetMessage231() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927230191), resourceCulture);
    }
    
    internal static string GetMessage232() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229723), resourceCulture);
    }
    
    internal static string GetMessage233() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229718), resourceCulture);
    }
    
    internal static string GetMessage234() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229698), resourceCulture);
    }
    
    internal static string GetMessage235() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229745), resourceCulture);
    }
    
    internal static string GetMessage236() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229741), resourceCulture);
    }
    
    internal static string GetMessage237() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229784), resourceCulture);
    }
    
    internal static string GetMessage238() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229780), resourceCulture);
    }
    
    internal static string GetMessage239() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229763), resourceCulture);
    }
    
    internal static string GetMessage240() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229823), resourceCulture);
    }
    
    internal static string GetMessage241() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229802), resourceCulture);
    }
    
    internal static string GetMessage242() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229798), resourceCulture);
    }
    
    internal static string GetMessage243() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229845), resourceCulture);
    }
    
    internal static string GetMessage244() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229829), resourceCulture);
    }
    
    internal static string GetMessage245() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229877), resourceCulture);
    }
    
    internal static string GetMessage246() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229857), resourceCulture);
    }
    
    internal static string GetMessage247() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229916), resourceCulture);
    }
    
    internal static string GetMessage248() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229896), resourceCulture);
    }
    
    internal static string GetMessage249() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229895), resourceCulture);
    }
    
    internal static string GetMessage250() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229939), resourceCulture);
    }
    
    internal static string GetMessage251() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229934), resourceCulture);
    }
    
    internal static string GetMessage252() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229466), resourceCulture);
    }
    
    internal static string GetMessage253() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229449), resourceCulture);
    }
    
    internal static string GetMessage254() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229445), resourceCulture);
    }
    
    internal static string GetMessage255() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229488), resourceCulture);
    }
    
    internal static string GetMessage256() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229486), resourceCulture);
    }
    
    internal static string GetMessage257() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229534), resourceCulture);
    }
    
    internal static string GetMessage258() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229505), resourceCulture);
    }
    
    internal static string GetMessage259() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229567), resourceCulture);
    }
    
    internal static string GetMessage260() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229548), resourceCulture);
    }
    
    internal static string GetMessage261() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229594), resourceCulture);
    }
    
    internal static string GetMessage262() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229579), resourceCulture);
    }
    
    internal static string GetMessage263() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229625), resourceCulture);
    }
    
    internal static string GetMessage264() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229622), resourceCulture);
    }
    
    internal static string GetMessage265() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229604), resourceCulture);
    }
    
    internal static string GetMessage266() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229653), resourceCulture);
    }
    
    internal static string GetMessage267() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229635), resourceCulture);
    }
    
    internal static string GetMessage268() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229680), resourceCulture);
    }
    
    internal static string GetMessage269() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229678), resourceCulture);
    }
    
    internal static string GetMessage270() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229215), resourceCulture);
    }
    
    internal static string GetMessage271() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229197), resourceCulture);
    }
    
    internal static string GetMessage272() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229242), resourceCulture);
    }
    
    internal static string GetMessage273() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229224), resourceCulture);
    }
    
    internal static string GetMessage274() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229273), resourceCulture);
    }
    
    internal static string GetMessage275() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229271), resourceCulture);
    }
    
    internal static string GetMessage276() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229252), resourceCulture);
    }
    
    internal static string GetMessage277() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229298), resourceCulture);
    }
    
    internal static string GetMessage278() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229283), resourceCulture);
    }
    
    internal static string GetMessage279() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229329), resourceCulture);
    }
    
    internal static string GetMessage280() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229313), resourceCulture);
    }
    
    internal static string GetMessage281() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229360), resourceCulture);
    }
    
    internal static string GetMessage282() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229345), resourceCulture);
    }
    
    internal static string GetMessage283() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229395), resourceCulture);
    }
    
    internal static string GetMessage284() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229380), resourceCulture);
    }
    
    internal static string GetMessage285() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229429), resourceCulture);
    }
    
    internal static string GetMessage286() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229413), resourceCulture);
    }
    
    internal static string GetMessage287() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228948), resourceCulture);
    }
    
    internal static string GetMessage288() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228934), resourceCulture);
    }
    
    internal static string GetMessage289() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228968), resourceCulture);
    }
    
    internal static string GetMessage290() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229021), resourceCulture);
    }
    
    internal static string GetMessage291() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229007), resourceCulture);
    }
    
    internal static string GetMessage292() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229040), resourceCulture);
    }
    
    internal static string GetMessage293() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229024), resourceCulture);
    }
    
    internal static string GetMessage294() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229075), resourceCulture);
    }
    
    internal static string GetMessage295() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229057), resourceCulture);
    }
    
    internal static string GetMessage296() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229118), resourceCulture);
    }
    
    internal static string GetMessage297() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229100), resourceCulture);
    }
    
    internal static string GetMessage298() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229149), resourceCulture);
    }
    
    internal static string GetMessage299() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229131), resourceCulture);
    }
    
    internal static string GetMessage300() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229176), resourceCulture);
    }
    
    internal static string GetMessage301() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229174), resourceCulture);
    }
    
    internal static string GetMessage302() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927229159), resourceCulture);
    }
    
    internal static string GetMessage303() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228692), resourceCulture);
    }
    
    internal static string GetMessage304() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228676), resourceCulture);
    }
    
    internal static string GetMessage305() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228722), resourceCulture);
    }
    
    internal static string GetMessage306() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228707), resourceCulture);
    }
    
    internal static string GetMessage307() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228753), resourceCulture);
    }
    
    internal static string GetMessage308() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228750), resourceCulture);
    }
    
    internal static string GetMessage309() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228794), resourceCulture);
    }
    
    internal static string GetMessage310() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228777), resourceCulture);
    }
    
    internal static string GetMessage311() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228774), resourceCulture);
    }
    
    internal static string GetMessage312() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228822), resourceCulture);
    }
    
    internal static string GetMessage313() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228807), resourceCulture);
    }
    
    internal static string GetMessage314() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228855), resourceCulture);
    }
    
    internal static string GetMessage315() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228836), resourceCulture);
    }
    
    internal static string GetMessage316() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228884), resourceCulture);
    }
    
    internal static string GetMessage317() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228866), resourceCulture);
    }
    
    internal static string GetMessage318() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228915), resourceCulture);
    }
    
    internal static string GetMessage319() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228897), resourceCulture);
    }
    
    internal static string GetMessage320() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228446), resourceCulture);
    }
    
    internal static string GetMessage321() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228428), resourceCulture);
    }
    
    internal static string GetMessage322() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228477), resourceCulture);
    }
    
    internal static string GetMessage323() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228459), resourceCulture);
    }
    
    internal static string GetMessage324() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228504), resourceCulture);
    }
    
    internal static string GetMessage325() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228502), resourceCulture);
    }
    
    internal static string GetMessage326() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228487), resourceCulture);
    }
    
    internal static string GetMessage327() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228533), resourceCulture);
    }
    
    internal static string GetMessage328() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228514), resourceCulture);
    }
    
    internal static string GetMessage329() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228563), resourceCulture);
    }
    
    internal static string GetMessage330() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228547), resourceCulture);
    }
    
    internal static string GetMessage331() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228606), resourceCulture);
    }
    
    internal static string GetMessage332() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228588), resourceCulture);
    }
    
    internal static string GetMessage333() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228635), resourceCulture);
    }
    
    internal static string GetMessage334() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228617), resourceCulture);
    }
    
    internal static string GetMessage335() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228610), resourceCulture);
    }
    
    internal static string GetMessage336() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228659), resourceCulture);
    }
    
    internal static string GetMessage337() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228643), resourceCulture);
    }
    
    internal static string GetMessage338() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228191), resourceCulture);
    }
    
    internal static string GetMessage339() {
        return GetResourceManager().GetString(ResourceKeyDecoder.Decode(1927228173), resourceCulture);
    }
}
