using System;

namespace ZaltaNor.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    /// Indicates that a parameter is an MVC master name, e.g. <c>AspMvcMasterLocationFormat("~/Views/{1}/{0}.cshtml")</c>.
    /// <para>This annotation allows Rider to navigate to views, which aren't bound in code directly.</para>
    /// In this case, is possible to provide custom pattern for view location.
    /// </summary>
    /// <param name="format">
    /// <para>Custom format of master location.</para>
    /// <para>The format is normally not required because Rider has default view location locations:</para>
    /// <list type="bullet">
    /// <item>Views/Shared/{0}. For example, Views/Shared/MasterName.cshtml.</item>
    /// </list>
    /// <para>The first numbered {0} placeholder is used for the view name.</para>
    /// <para>The second numbered {1} placeholder (optional) is used for the name of the controller in which the view is defined.</para>
    /// </param>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcMasterLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The format argument is discarded, so tooling reads the pattern from the applied
        /// attribute. It is applied only at assembly level and may repeat, so several master
        /// location patterns can be declared side by side.
        /// </summary>
        public AspMvcMasterLocationFormatAttribute(string format)
        {
        }
    }
}
