using System.Resources;

namespace ZalsaNia.Kernel.TX.Units
{
	/// <summary>
	/// Represents a unit of a unit type: a simple unit or a composite of simple units.
	/// </summary>
	public abstract class Unit
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inType"> type</param>
		/// <param name="inIndex"> index in the table of the type</param>
		/// <param name="inNameKey"> name key in the resource of the type</param>
		/// <param name="inIsImperial"> is imperial?</param>
		protected Unit(UnitType inType, byte inIndex, string inNameKey, bool inIsImperial)
		{
			id = new UnitId(inType, inIndex);
			nameKey = inNameKey;
			isImperial = inIsImperial;
			// The names and symbols of a type are in the resource "<Type>Units".
			resource = new ResourceManager(typeof(Unit).Namespace + "." + inType.ToString() + "Units", typeof(Unit).Assembly);
		}

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		public UnitId Id
		{
			get { return id; }
		}
		/// <summary>
		/// Gets the type.
		/// </summary>
		public UnitType Type
		{
			get { return id.Type; }
		}
		/// <summary>
		/// Gets the index in the table of the type.
		/// </summary>
		public byte Index
		{
			get { return id.Index; }
		}
		/// <summary>
		/// Gets the name key.
		/// </summary>
		public string NameKey
		{
			get { return nameKey; }
		}
		/// <summary>
		/// Gets the name for the current culture.
		/// </summary>
		public string Name
		{
			get { return Resource.GetString(NameKey); }
		}
		/// <summary>
		/// Indicates whether the unit is imperial.
		/// </summary>
		public bool IsImperial
		{
			get { return isImperial; }
		}
		/// <summary>
		/// Indicates whether the unit is composite.
		/// </summary>
		public virtual bool IsComposite
		{
			get { return false; }
		}
		/// <summary>
		/// Gets the simple unit in which values of this unit are converted.
		/// </summary>
		public abstract SimpleUnit BaseUnit { get; }

		/// <summary>
		/// Gets the resource holding the names and symbols of the type.
		/// </summary>
		protected ResourceManager Resource
		{
			get { return resource; }
		}

		/// <summary>
		/// Seals the instance for good.
		/// </summary>
		internal abstract void SealedInternal();

		#region Private

		private UnitId id;
		private string nameKey;
		private bool isImperial;
		private ResourceManager resource;

		#endregion
	}//Unit
}//ZalsaNia.Kernel.TX.Units
