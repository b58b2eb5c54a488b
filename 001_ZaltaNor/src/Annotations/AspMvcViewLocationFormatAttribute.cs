using System;

namespace ZaltaNor.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    /// Indicates that a parameter is an MVC view name, e.g. <c>AspMvcView("~/Views/{1}/{0}.cshtml")</c>.
    /// <para>This annotation allows Rider to navigate to views, which aren't bound in code directly.</para>
    /// In this case, is possible to provide custom pattern for view location.
    /// </summary>
    /// <param name="format">
    /// <para>Custom format of view location.</para>
    /// <para>The format is normally not required because Rider has default view location locations:</para>
    /// <list type="bullet">
    /// <item>Views/{1}/{0}. For example, Views/CurrentController/ViewName.cshtml.</item>
    /// <item>Views/Shared/{0}. For example, Views/Shared/ViewName.cshtml.</item>
    /// </list>
    /// <para>The first numbered {0} placeholder is used for the view name.</para>
    /// <para>The second numbered {1} placeholder (optional) is used for the name of the controller in which the view is defined.</para>
    /// </param>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The format argument is dropped and no property returns it, so the pattern lives only in
        /// the applied attribute. It is an assembly-level attribute that may repeat, with one view
        /// location pattern per instance.
        /// </summary>
        public AspMvcViewLocationFormatAttribute(string format)
        {
        }
    }
}
