/*
 * Creates one ResourceManager for this assembly's embedded ResourcePic resources the first time it
 * is needed, and hands it out for lookups by name.
 */
using System.Resources;

namespace AnswerCtl
{
    /// <summary>
    /// ResourcePic.resx 的强类型资源类：按名称取窗体与按钮图片。
    /// </summary>
    internal class ResourcePic
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // It is built on first access and then reused. The base name must match the
                // embedded resource's full name.
                if (resourceMan == null)
                    resourceMan = new ResourceManager("AnswerCtl.ResourcePic", typeof(ResourcePic).Assembly);
                return resourceMan;
            }
        }
    }
}
