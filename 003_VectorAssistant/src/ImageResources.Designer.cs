/// <summary>
///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
/// </summary>
// Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
// à l'aide d'un outil, tel que ResGen ou Visual Studio.
// Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis relancez ResGen
// avec l'option /str ou régénérez votre projet VS.
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class ImageResources {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal ImageResources() {
    }
    
    /// <summary>
    ///   Retourne l'instance ResourceManager en cache utilisée par cette classe.
    /// </summary>
    internal static global::System.Resources.ResourceManager GetResourceManager() {
        if (object.ReferenceEquals(resourceMan, null)) {
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VectorAssistant.ax", typeof(ImageResources).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }
    
    /// <summary>
    ///   Retourne la culture utilisée pour toutes les recherches de ressources
    ///   à l'aide de cette classe de ressource fortement typée.
    /// </summary>
    internal static global::System.Globalization.CultureInfo GetResourceCulture() {
        return resourceCulture;
    }
    
    /// <summary>
    ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
    ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
    /// </summary>
    internal static void SetResourceCulture(global::System.Globalization.CultureInfo value) {
        resourceCulture = value;
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage01() {
        object obj = GetResourceManager().GetObject("aa", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage02() {
        object obj = GetResourceManager().GetObject("ab", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage03() {
        object obj = GetResourceManager().GetObject("ac", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage04() {
        object obj = GetResourceManager().GetObject("ad", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage05() {
        object obj = GetResourceManager().GetObject("ae", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage06() {
        object obj = GetResourceManager().GetObject("af", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage07() {
        object obj = GetResourceManager().GetObject("ag", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage08() {
        object obj = GetResourceManager().GetObject("ah", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage09() {
        object obj = GetResourceManager().GetObject("ai", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage10() {
        object obj = GetResourceManager().GetObject("aj", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage11() {
        object obj = GetResourceManager().GetObject("ak", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage12() {
        object obj = GetResourceManager().GetObject("al", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage13() {
        object obj = GetResourceManager().GetObject("am", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage14() {
        object obj = GetResourceManager().GetObject("an", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage15() {
        object obj = GetResourceManager().GetObject("ao", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage16() {
        object obj = GetResourceManager().GetObject("ap", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage17() {
        object obj = GetResourceManager().GetObject("aq", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage18() {
        object obj = GetResourceManager().GetObject("ar", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage19() {
        object obj = GetResourceManager().GetObject("as", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage20() {
        object obj = GetResourceManager().GetObject("at", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage21() {
        object obj = GetResourceManager().GetObject("au", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage22() {
        object obj = GetResourceManager().GetObject("av", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage23() {
        object obj = GetResourceManager().GetObject("aw", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage24() {
        object obj = GetResourceManager().GetObject("ax", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage25() {
        object obj = GetResourceManager().GetObject("ay", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage26() {
        object obj = GetResourceManager().GetObject("az", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage27() {
        object obj = GetResourceManager().GetObject("ba", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage28() {
        object obj = GetResourceManager().GetObject("bb", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage29() {
        object obj = GetResourceManager().GetObject("bc", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage30() {
        object obj = GetResourceManager().GetObject("bd", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage31() {
        object obj = GetResourceManager().GetObject("be", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage32() {
        object obj = GetResourceManager().GetObject("bf", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage33() {
        object obj = GetResourceManager().GetObject("bg", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage34() {
        object obj = GetResourceManager().GetObject("bh", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage35() {
        object obj = GetResourceManager().GetObject("bi", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage36() {
        object obj = GetResourceManager().GetObject("bj", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage37() {
        object obj = GetResourceManager().GetObject("bk", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage38() {
        object obj = GetResourceManager().GetObject("bl", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage39() {
        object obj = GetResourceManager().GetObject("bm", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage40() {
        object obj = GetResourceManager().GetObject("bn", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage41() {
        object obj = GetResourceManager().GetObject("bo", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage42() {
        object obj = GetResourceManager().GetObject("bp", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage43() {
        object obj = GetResourceManager().GetObject("bq", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage44() {
        object obj = GetResourceManager().GetObject("br", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage45() {
        object obj = GetResourceManager().GetObject("bs", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage46() {
        object obj = GetResourceManager().GetObject("bt", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage47() {
        object obj = GetResourceManager().GetObject("bu", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage48() {
        object obj = GetResourceManager().GetObject("bv", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage49() {
        object obj = GetResourceManager().GetObject("bw", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage50() {
        object obj = GetResourceManager().GetObject("bx", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage51() {
        object obj = GetResourceManager().GetObject("by", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage52() {
        object obj = GetResourceManager().GetObject("bz", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage53() {
        object obj = GetResourceManager().GetObject("ca", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage54() {
        object obj = GetResourceManager().GetObject("cb", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage55() {
        object obj = GetResourceManager().GetObject("cc", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage56() {
        object obj = GetResourceManager().GetObject("cd", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage57() {
        object obj = GetResourceManager().GetObject("ce", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage58() {
        object obj = GetResourceManager().GetObject("cf", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage59() {
        object obj = GetResourceManager().GetObject("cg", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage60() {
        object obj = GetResourceManager().GetObject("ch", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage61() {
        object obj = GetResourceManager().GetObject("ci", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage62() {
        object obj = GetResourceManager().GetObject("cj", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage63() {
        object obj = GetResourceManager().GetObject("ck", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage64() {
        object obj = GetResourceManager().GetObject("cl", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage65() {
        object obj = GetResourceManager().GetObject("cm", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage66() {
        object obj = GetResourceManager().GetObject("cn", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage67() {
        object obj = GetResourceManager().GetObject("co", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage68() {
        object obj = GetResourceManager().GetObject("cp", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage69() {
        object obj = GetResourceManager().GetObject("cq", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage70() {
        object obj = GetResourceManager().GetObject("cr", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage71() {
        object obj = GetResourceManager().GetObject("cs", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage72() {
        object obj = GetResourceManager().GetObject("ct", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage73() {
        object obj = GetResourceManager().GetObject("cu", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage74() {
        object obj = GetResourceManager().GetObject("cv", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage75() {
        object obj = GetResourceManager().GetObject("cw", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage76() {
        object obj = GetResourceManager().GetObject("cx", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Recherche une ressource System.Drawing.Bitmap localisée.
    /// </summary>
    internal static System.Drawing.Bitmap GetImage77() {
        object obj = GetResourceManager().GetObject("cy", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
}
