/*
 * Attribute for fields that takes add-in GUID strings; its internal constructor lets only this
 * assembly apply it.
 */
using System;

namespace ZalsaNia.Kernel.TX.Templates
{
    /// <summary>
    /// TemplateAssociationAddInAttribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TemplateAssociationAddInAttribute : Attribute
    {
        internal TemplateAssociationAddInAttribute(params string[] inAddInGuids)
        {
        }
    }
}
