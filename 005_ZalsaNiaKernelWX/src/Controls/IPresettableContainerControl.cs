namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a container control whose children have also a value of the given type.</summary>
	/// <remarks>As an <c>IPresettableControl</c>, it relies on child controls having the same value type, so that the <c>GetValue</c> methods can be used on child controls.</remarks>
	internal interface IPresettableContainerControl : IPresettableControl, IControl
	{
		/// <summary>Gets a <c>bool</c> indicating if the children getter/setter methods must be called while handling child controls.</summary>
		/// <remarks>This property concerns only the children controls that implement the <see cref="IPresettableControl"/> interface in the children controls tree of the parent container control.</remarks>
		/// <value>A <c>bool</c> indicating if the children getter/setter methods must be called while handling child controls.</value>
		bool AreChildrenAlsoPreset { get; }
	}
}
