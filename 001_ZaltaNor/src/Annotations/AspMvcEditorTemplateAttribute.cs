using System;

namespace ZaltaNor.Annotations
{
    /// <summary>
    /// ASP.NET MVC attribute.
    /// Indicates that a parameter is an MVC editor template name, e.g. <c>Html.EditorForModel('TemplateName')</c>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : Attribute
    {
    }
}
