namespace JalvoDex.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// 强类型资源类: the images in Properties/Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("JalvoDex.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static Bitmap signOut_ { get { return (Bitmap)ResourceManager.GetObject("signOut_"); } }
        internal static Bitmap arrow { get { return (Bitmap)ResourceManager.GetObject("arrow"); } }
        internal static Bitmap arrowleft { get { return (Bitmap)ResourceManager.GetObject("arrowleft"); } }
        internal static Bitmap arrowdown { get { return (Bitmap)ResourceManager.GetObject("arrowdown"); } }
    }
}
