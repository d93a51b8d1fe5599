namespace VectorAssistant
{
    /// <summary>
    /// Typed access to the images of the resource set VectorAssistant.Resource1 (the ones the
    /// designer uses by name; the code reads the others through a ResourceManager).
    /// </summary>
    internal class Resource1
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("VectorAssistant.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap Back { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Back"); } }
        internal static System.Drawing.Bitmap Next { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Next"); } }
        internal static System.Drawing.Bitmap on_l { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("on_l"); } }
        internal static System.Drawing.Bitmap off_h { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("off_h"); } }
        internal static System.Drawing.Bitmap dot_on { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("dot_on"); } }
        internal static System.Drawing.Bitmap dot_off { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("dot_off"); } }
        internal static System.Drawing.Bitmap Btnimg { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Btnimg"); } }
        internal static System.Drawing.Bitmap Btnimg_h { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Btnimg_h"); } }
        internal static System.Drawing.Bitmap through1 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("through1"); } }
        internal static System.Drawing.Bitmap open1 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("open1"); } }
    }
}
