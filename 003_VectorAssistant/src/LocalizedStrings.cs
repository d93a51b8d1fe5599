using System.Text;

[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[System.Diagnostics.DebuggerNonUserCode]
internal sealed class LocalizedStrings
{
    private static System.Resources.ResourceManager resourceMan;
    private static System.Globalization.CultureInfo resourceCulture;

    internal LocalizedStrings()
    {
    }

    internal static System.Resources.ResourceManager GetResourceManager()
    {
        if (object.ReferenceEquals((object)LocalizedStrings.resourceMan, (object)null))
        {
            System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(ResourceKeyDecoder.alm(1927235392), typeof(LocalizedStrings).Assembly);
            LocalizedStrings.resourceMan = resourceManager;
        }
        return LocalizedStrings.resourceMan;
    }

    internal static System.Globalization.CultureInfo GetCulture()
    {
        return LocalizedStrings.resourceCulture;
    }

    internal static void SetCulture(System.Globalization.CultureInfo value)
    {
        LocalizedStrings.resourceCulture = value;
    }

    internal static string GetText001()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233287), LocalizedStrings.resourceCulture);
    }

    internal static string GetText002()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233330), LocalizedStrings.resourceCulture);
    }

    internal static string GetText003()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233359), LocalizedStrings.resourceCulture);
    }

    internal static string GetText004()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233386), LocalizedStrings.resourceCulture);
    }

    internal static string GetText005()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233417), LocalizedStrings.resourceCulture);
    }

    internal static string GetText006()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233460), LocalizedStrings.resourceCulture);
    }

    internal static string GetText007()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233491), LocalizedStrings.resourceCulture);
    }

    internal static string GetText008()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233486), LocalizedStrings.resourceCulture);
    }

    internal static string GetText009()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233517), LocalizedStrings.resourceCulture);
    }

    internal static string GetText010()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233034), LocalizedStrings.resourceCulture);
    }

    internal static string GetText011()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233065), LocalizedStrings.resourceCulture);
    }

    internal static string GetText012()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233108), LocalizedStrings.resourceCulture);
    }

    internal static string GetText013()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233141), LocalizedStrings.resourceCulture);
    }

    internal static string GetText014()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233166), LocalizedStrings.resourceCulture);
    }

    internal static string GetText015()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233193), LocalizedStrings.resourceCulture);
    }

    internal static string GetText016()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233234), LocalizedStrings.resourceCulture);
    }

    internal static string GetText017()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233277), LocalizedStrings.resourceCulture);
    }

    internal static string GetText018()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927233252), LocalizedStrings.resourceCulture);
    }

    internal static string GetText019()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232783), LocalizedStrings.resourceCulture);
    }

    internal static string GetText020()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232822), LocalizedStrings.resourceCulture);
    }

    internal static string GetText021()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232849), LocalizedStrings.resourceCulture);
    }

    internal static string GetText022()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232888), LocalizedStrings.resourceCulture);
    }

    internal static string GetText023()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232905), LocalizedStrings.resourceCulture);
    }

    internal static string GetText024()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232938), LocalizedStrings.resourceCulture);
    }

    internal static string GetText025()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232975), LocalizedStrings.resourceCulture);
    }

    internal static string GetText026()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232992), LocalizedStrings.resourceCulture);
    }

    internal static string GetText027()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232525), LocalizedStrings.resourceCulture);
    }

    internal static string GetText028()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232566), LocalizedStrings.resourceCulture);
    }

    internal static string GetText029()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232595), LocalizedStrings.resourceCulture);
    }

    internal static string GetText030()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232636), LocalizedStrings.resourceCulture);
    }

    internal static string GetText031()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232665), LocalizedStrings.resourceCulture);
    }

    internal static string GetText032()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232642), LocalizedStrings.resourceCulture);
    }

    internal static string GetText033()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232675), LocalizedStrings.resourceCulture);
    }

    internal static string GetText034()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232704), LocalizedStrings.resourceCulture);
    }

    internal static string GetText035()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232737), LocalizedStrings.resourceCulture);
    }

    internal static string GetText036()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232270), LocalizedStrings.resourceCulture);
    }

    internal static string GetText037()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232289), LocalizedStrings.resourceCulture);
    }

    internal static string GetText038()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232320), LocalizedStrings.resourceCulture);
    }

    internal static string GetText039()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232355), LocalizedStrings.resourceCulture);
    }

    internal static string GetText040()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232386), LocalizedStrings.resourceCulture);
    }

    internal static string GetText041()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232421), LocalizedStrings.resourceCulture);
    }

    internal static string GetText042()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232452), LocalizedStrings.resourceCulture);
    }

    internal static string GetText043()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232487), LocalizedStrings.resourceCulture);
    }

    internal static string GetText044()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232006), LocalizedStrings.resourceCulture);
    }

    internal static string GetText045()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232089), LocalizedStrings.resourceCulture);
    }

    internal static string GetText046()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232070), LocalizedStrings.resourceCulture);
    }

    internal static string GetText047()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232155), LocalizedStrings.resourceCulture);
    }

    internal static string GetText048()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232132), LocalizedStrings.resourceCulture);
    }

    internal static string GetText049()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232163), LocalizedStrings.resourceCulture);
    }

    internal static string GetText050()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232209), LocalizedStrings.resourceCulture);
    }

    internal static string GetText051()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927232252), LocalizedStrings.resourceCulture);
    }

    internal static string GetText052()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231771), LocalizedStrings.resourceCulture);
    }

    internal static string GetText053()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231787), LocalizedStrings.resourceCulture);
    }

    internal static string GetText054()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231782), LocalizedStrings.resourceCulture);
    }

    internal static string GetText055()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231811), LocalizedStrings.resourceCulture);
    }

    internal static string GetText056()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231859), LocalizedStrings.resourceCulture);
    }

    internal static string GetText057()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231843), LocalizedStrings.resourceCulture);
    }

    internal static string GetText058()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231890), LocalizedStrings.resourceCulture);
    }

    internal static string GetText059()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231874), LocalizedStrings.resourceCulture);
    }

    internal static string GetText060()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231922), LocalizedStrings.resourceCulture);
    }

    internal static string GetText061()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231906), LocalizedStrings.resourceCulture);
    }

    internal static string GetText062()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231954), LocalizedStrings.resourceCulture);
    }

    internal static string GetText063()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231938), LocalizedStrings.resourceCulture);
    }

    internal static string GetText064()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231986), LocalizedStrings.resourceCulture);
    }

    internal static string GetText065()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231970), LocalizedStrings.resourceCulture);
    }

    internal static string GetText066()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231509), LocalizedStrings.resourceCulture);
    }

    internal static string GetText067()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231495), LocalizedStrings.resourceCulture);
    }

    internal static string GetText068()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231529), LocalizedStrings.resourceCulture);
    }

    internal static string GetText069()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231579), LocalizedStrings.resourceCulture);
    }

    internal static string GetText070()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231565), LocalizedStrings.resourceCulture);
    }

    internal static string GetText071()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231615), LocalizedStrings.resourceCulture);
    }

    internal static string GetText072()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231584), LocalizedStrings.resourceCulture);
    }

    internal static string GetText073()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231637), LocalizedStrings.resourceCulture);
    }

    internal static string GetText074()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231622), LocalizedStrings.resourceCulture);
    }

    internal static string GetText075()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231659), LocalizedStrings.resourceCulture);
    }

    internal static string GetText076()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231708), LocalizedStrings.resourceCulture);
    }

    internal static string GetText077()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231681), LocalizedStrings.resourceCulture);
    }

    internal static string GetText078()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231731), LocalizedStrings.resourceCulture);
    }

    internal static string GetText079()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231717), LocalizedStrings.resourceCulture);
    }

    internal static string GetText080()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231255), LocalizedStrings.resourceCulture);
    }

    internal static string GetText081()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231288), LocalizedStrings.resourceCulture);
    }

    internal static string GetText082()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231274), LocalizedStrings.resourceCulture);
    }

    internal static string GetText083()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231327), LocalizedStrings.resourceCulture);
    }

    internal static string GetText084()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231356), LocalizedStrings.resourceCulture);
    }

    internal static string GetText085()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231391), LocalizedStrings.resourceCulture);
    }

    internal static string GetText086()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231422), LocalizedStrings.resourceCulture);
    }

    internal static string GetText087()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231441), LocalizedStrings.resourceCulture);
    }

    internal static string GetText088()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231472), LocalizedStrings.resourceCulture);
    }

    internal static string GetText089()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230995), LocalizedStrings.resourceCulture);
    }

    internal static string GetText090()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231026), LocalizedStrings.resourceCulture);
    }

    internal static string GetText091()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231061), LocalizedStrings.resourceCulture);
    }

    internal static string GetText092()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231092), LocalizedStrings.resourceCulture);
    }

    internal static string GetText093()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231127), LocalizedStrings.resourceCulture);
    }

    internal static string GetText094()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231158), LocalizedStrings.resourceCulture);
    }

    internal static string GetText095()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231177), LocalizedStrings.resourceCulture);
    }

    internal static string GetText096()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927231208), LocalizedStrings.resourceCulture);
    }

    internal static string GetText097()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230731), LocalizedStrings.resourceCulture);
    }

    internal static string GetText098()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230762), LocalizedStrings.resourceCulture);
    }

    internal static string GetText099()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230797), LocalizedStrings.resourceCulture);
    }

    internal static string GetText100()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230828), LocalizedStrings.resourceCulture);
    }

    internal static string GetText101()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230863), LocalizedStrings.resourceCulture);
    }

    internal static string GetText102()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230894), LocalizedStrings.resourceCulture);
    }

    internal static string GetText103()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230913), LocalizedStrings.resourceCulture);
    }

    internal static string GetText104()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230944), LocalizedStrings.resourceCulture);
    }

    internal static string GetText105()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230467), LocalizedStrings.resourceCulture);
    }

    internal static string GetText106()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230496), LocalizedStrings.resourceCulture);
    }

    internal static string GetText107()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230543), LocalizedStrings.resourceCulture);
    }

    internal static string GetText108()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230588), LocalizedStrings.resourceCulture);
    }

    internal static string GetText109()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230574), LocalizedStrings.resourceCulture);
    }

    internal static string GetText110()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230608), LocalizedStrings.resourceCulture);
    }

    internal static string GetText111()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230594), LocalizedStrings.resourceCulture);
    }

    internal static string GetText112()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230647), LocalizedStrings.resourceCulture);
    }

    internal static string GetText113()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230680), LocalizedStrings.resourceCulture);
    }

    internal static string GetText114()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230669), LocalizedStrings.resourceCulture);
    }

    internal static string GetText115()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230718), LocalizedStrings.resourceCulture);
    }

    internal static string GetText116()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230691), LocalizedStrings.resourceCulture);
    }

    internal static string GetText117()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230228), LocalizedStrings.resourceCulture);
    }

    internal static string GetText118()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230214), LocalizedStrings.resourceCulture);
    }

    internal static string GetText119()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230251), LocalizedStrings.resourceCulture);
    }

    internal static string GetText120()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230300), LocalizedStrings.resourceCulture);
    }

    internal static string GetText121()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230273), LocalizedStrings.resourceCulture);
    }

    internal static string GetText122()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230322), LocalizedStrings.resourceCulture);
    }

    internal static string GetText123()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230355), LocalizedStrings.resourceCulture);
    }

    internal static string GetText124()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230337), LocalizedStrings.resourceCulture);
    }

    internal static string GetText125()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230376), LocalizedStrings.resourceCulture);
    }

    internal static string GetText126()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230419), LocalizedStrings.resourceCulture);
    }

    internal static string GetText127()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230458), LocalizedStrings.resourceCulture);
    }

    internal static string GetText128()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230437), LocalizedStrings.resourceCulture);
    }

    internal static string GetText129()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229964), LocalizedStrings.resourceCulture);
    }

    internal static string GetText130()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230007), LocalizedStrings.resourceCulture);
    }

    internal static string GetText131()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230046), LocalizedStrings.resourceCulture);
    }

    internal static string GetText132()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230073), LocalizedStrings.resourceCulture);
    }

    internal static string GetText133()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230048), LocalizedStrings.resourceCulture);
    }

    internal static string GetText134()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230091), LocalizedStrings.resourceCulture);
    }

    internal static string GetText135()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230130), LocalizedStrings.resourceCulture);
    }

    internal static string GetText136()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230173), LocalizedStrings.resourceCulture);
    }

    internal static string GetText137()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230148), LocalizedStrings.resourceCulture);
    }

    internal static string GetText138()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927230191), LocalizedStrings.resourceCulture);
    }

    internal static string GetText139()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229718), LocalizedStrings.resourceCulture);
    }

    internal static string GetText140()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229745), LocalizedStrings.resourceCulture);
    }

    internal static string GetText141()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229784), LocalizedStrings.resourceCulture);
    }

    internal static string GetText142()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229763), LocalizedStrings.resourceCulture);
    }

    internal static string GetText143()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229802), LocalizedStrings.resourceCulture);
    }

    internal static string GetText144()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229845), LocalizedStrings.resourceCulture);
    }

    internal static string GetText145()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229829), LocalizedStrings.resourceCulture);
    }

    internal static string GetText146()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229877), LocalizedStrings.resourceCulture);
    }

    internal static string GetText147()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229916), LocalizedStrings.resourceCulture);
    }

    internal static string GetText148()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229895), LocalizedStrings.resourceCulture);
    }

    internal static string GetText149()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229934), LocalizedStrings.resourceCulture);
    }

    internal static string GetText150()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229449), LocalizedStrings.resourceCulture);
    }

    internal static string GetText151()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229445), LocalizedStrings.resourceCulture);
    }

    internal static string GetText152()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229486), LocalizedStrings.resourceCulture);
    }

    internal static string GetText153()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229505), LocalizedStrings.resourceCulture);
    }

    internal static string GetText154()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229548), LocalizedStrings.resourceCulture);
    }

    internal static string GetText155()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229579), LocalizedStrings.resourceCulture);
    }

    internal static string GetText156()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229622), LocalizedStrings.resourceCulture);
    }

    internal static string GetText157()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229653), LocalizedStrings.resourceCulture);
    }

    internal static string GetText158()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229680), LocalizedStrings.resourceCulture);
    }

    internal static string GetText159()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229215), LocalizedStrings.resourceCulture);
    }

    internal static string GetText160()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229242), LocalizedStrings.resourceCulture);
    }

    internal static string GetText161()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229273), LocalizedStrings.resourceCulture);
    }

    internal static string GetText162()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229252), LocalizedStrings.resourceCulture);
    }

    internal static string GetText163()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229283), LocalizedStrings.resourceCulture);
    }

    internal static string GetText164()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229329), LocalizedStrings.resourceCulture);
    }

    internal static string GetText165()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229345), LocalizedStrings.resourceCulture);
    }

    internal static string GetText166()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229380), LocalizedStrings.resourceCulture);
    }

    internal static string GetText167()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229413), LocalizedStrings.resourceCulture);
    }

    internal static string GetText168()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228934), LocalizedStrings.resourceCulture);
    }

    internal static string GetText169()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229021), LocalizedStrings.resourceCulture);
    }

    internal static string GetText170()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229040), LocalizedStrings.resourceCulture);
    }

    internal static string GetText171()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229075), LocalizedStrings.resourceCulture);
    }

    internal static string GetText172()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229118), LocalizedStrings.resourceCulture);
    }

    internal static string GetText173()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229149), LocalizedStrings.resourceCulture);
    }

    internal static string GetText174()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229176), LocalizedStrings.resourceCulture);
    }

    internal static string GetText175()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927229159), LocalizedStrings.resourceCulture);
    }

    internal static string GetText176()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228676), LocalizedStrings.resourceCulture);
    }

    internal static string GetText177()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228707), LocalizedStrings.resourceCulture);
    }

    internal static string GetText178()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228750), LocalizedStrings.resourceCulture);
    }

    internal static string GetText179()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228777), LocalizedStrings.resourceCulture);
    }

    internal static string GetText180()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228822), LocalizedStrings.resourceCulture);
    }

    internal static string GetText181()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228855), LocalizedStrings.resourceCulture);
    }

    internal static string GetText182()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228884), LocalizedStrings.resourceCulture);
    }

    internal static string GetText183()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228915), LocalizedStrings.resourceCulture);
    }

    internal static string GetText184()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228446), LocalizedStrings.resourceCulture);
    }

    internal static string GetText185()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228477), LocalizedStrings.resourceCulture);
    }

    internal static string GetText186()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228504), LocalizedStrings.resourceCulture);
    }

    internal static string GetText187()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228487), LocalizedStrings.resourceCulture);
    }

    internal static string GetText188()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228514), LocalizedStrings.resourceCulture);
    }

    internal static string GetText189()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228547), LocalizedStrings.resourceCulture);
    }

    internal static string GetText190()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228588), LocalizedStrings.resourceCulture);
    }

    internal static string GetText191()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228617), LocalizedStrings.resourceCulture);
    }

    internal static string GetText192()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228610), LocalizedStrings.resourceCulture);
    }

    internal static string GetText193()
    {
        return LocalizedStrings.GetResourceManager().GetString(ResourceKeyDecoder.alm(1927228191), LocalizedStrings.resourceCulture);
    }
}
