/*
 * Serializes IControl controls for the designer. It delegates to the serializer registered for
 * Control, then returns that code as is when the control's Dialog is a DialogPane. Otherwise it
 * removes every statement that assigns Location or Size, so positions and sizes are not written to
 * the designer code.
 */
using System;
using System.CodeDom;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Dialogs;

namespace ZalsaNia.Kernel.WX.Controls
{
  /// <summary>
  /// CodeDom serializer for serializing a IControl design mode.
  /// </summary>
  internal sealed class ControlCodeDomSerializer : CodeDomSerializer
  {
    /// <inheritdoc cref="CodeDomSerializer.Serialize(IDesignerSerializationManager,Object)"/>
    public override object Serialize(IDesignerSerializationManager inManager, object inValue)
    {
      // Any value that is not an IControl is rejected with an exception.
      if (!(inValue is IControl))
        throw new Exception ("This serializer can only serialize IControl controls.");

      CodeDomSerializer baseSerializer = (CodeDomSerializer)inManager.GetSerializer(typeof(Control), typeof(CodeDomSerializer));
      object codeObject = baseSerializer.Serialize(inManager, inValue);
      if (((IControl)inValue).Dialog is DialogPane)
        return codeObject;

      CodeStatementCollection codeStatements = (CodeStatementCollection)codeObject;
      for (int i = 0; i < codeStatements.Count; i++)
      {
        CodeStatement codeStatement = codeStatements[i];
        CodeAssignStatement codeAssign = codeStatement as CodeAssignStatement;
        if (codeAssign != null)
        {
          CodePropertyReferenceExpression codeProperty = codeAssign.Left as CodePropertyReferenceExpression;
          if (codeProperty != null)
          {
            // RemoveAt(i--) steps the index back, so the statement that shifts into slot i is
            // still examined.
            if (codeProperty.PropertyName == "Location" || codeProperty.PropertyName == "Size")
              codeStatements.RemoveAt(i--);
          }
        }
      }
      return codeObject;
    }
  }
}
