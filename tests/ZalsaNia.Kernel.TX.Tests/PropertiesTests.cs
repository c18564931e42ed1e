/*
 * Checks the property model in three ways. A typed property list is written to a memory stream
 * with the kernel's binary writer and read back. Field conditions are combined with and, or and
 * mixed operators and evaluated over a set of universal properties. Finally a condition tree is
 * persisted and restored. Each reader is given SX.Version.Current as its file version before it
 * reads.
 */
using System.IO;
using Xunit;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.TX.Units;
using BinaryReader = ZalsaNia.Kernel.SX.IO.BinaryReader;
using BinaryWriter = ZalsaNia.Kernel.SX.IO.BinaryWriter;

namespace ZalsaNia.Kernel.TX.Tests
{
	public class PropertiesTests
	{
		public PropertiesTests()
		{
			Kernel.Start();
		}

		[Fact]
		public void PropertiesAreWrittenAndReadBackWithTheirType()
		{
			PropertyList lProperties = new PropertyList();
			lProperties.Add(new TextProperty("Bracket"));
			// 0.125 is the stored value and the format names millimetres. Both the value and the
			// unit id are checked after reading.
			lProperties.Add(new RealProperty(new Real(0.125, new UnitFormat(LengthUnits.Millimeter.Id))));
			// A null entry keeps its place: the list read back still has four items, and its third
			// item is null.
			lProperties.Add(null);
			lProperties.Add(new IntegerProperty(42));

			MemoryStream lStream = new MemoryStream();
			BinaryWriter lWriter = new BinaryWriter(lStream);
			lProperties.Write(lWriter);
			// The stream is rewound so the reader starts at the first byte the writer produced.
			lStream.Position = 0;
			BinaryReader lReader = new BinaryReader(lStream) { FileVersion = SX.Version.Current };
			PropertyList lRead = new PropertyList(lReader);

			Assert.Equal(4, lRead.Count);
			Assert.Equal("Bracket", ((TextProperty)lRead[0]).Value);
			Assert.Equal(0.125, ((RealProperty)lRead[1]).Value);
			Assert.Equal(LengthUnits.Millimeter.Id, ((RealProperty)lRead[1]).UnitFormat.UnitId);
			Assert.Null(lRead[2]);
			// CompareTo returns 0 only when the read list matches the written one, and the null
			// entry is part of that comparison.
			Assert.Equal(0, lProperties.CompareTo(lRead));
		}

		[Fact]
		public void AndOrConditionsAreEvaluatedOnAPropertySet()
		{
			UniversalPropertyList lProperties = new UniversalPropertyList();
			lProperties.Add(new UniversalProperty(UniversalPropertyDefinitions.Code.Id, new TextProperty("B-12")));
			lProperties.Add(new UniversalProperty(UniversalPropertyDefinitions.Length.Id, new RealProperty(new Real(0.5, new UnitFormat(UnitType.Length)))));

			PropertyFieldCondition lIsB12 = new PropertyFieldCondition(UniversalPropertyDefinitions.Code, PropertyOperator.Equals, new TextProperty("B-12"));
			// The length is 0.5, which is not greater than 1.0, so lIsLong fails. lIsB12 holds. No
			// Author property is in the set, so lIsAuthored fails.
			PropertyFieldCondition lIsLong = new PropertyFieldCondition(UniversalPropertyDefinitions.Length, PropertyOperator.GreaterThan, new RealProperty(new Real(1.0, new UnitFormat(UnitType.Length))));
			PropertyFieldCondition lIsAuthored = new PropertyFieldCondition(UniversalPropertyDefinitions.Author, PropertyOperator.Equals, new TextProperty("JD"));

			// true and false gives false, while true or false gives true.
			Assert.False(new PropertyAndCondition(new PropertyCondition[] { lIsB12, lIsLong }).IsSatisfiedBy(lProperties));
			Assert.True(new PropertyOrCondition(new PropertyCondition[] { lIsB12, lIsLong }).IsSatisfiedBy(lProperties));
			// A property missing from the set satisfies no condition.
			Assert.False(new PropertyOrCondition(new PropertyCondition[] { lIsAuthored, lIsLong }).IsSatisfiedBy(lProperties));

			// And binds tighter than or: B-12 or (long and authored).
			PropertyMixedCondition lMixed = new PropertyMixedCondition();
			lMixed.AddCondition(lIsB12);
			lMixed.AddCondition(lIsLong, ConditionOperator.Or);
			lMixed.AddCondition(lIsAuthored, ConditionOperator.And);
			// With and applied first: true or (false and false) = true. Read left to right it
			// would be (true or false) and false = false, so the true result shows which operator
			// binds tighter.
			Assert.True(lMixed.IsSatisfiedBy(lProperties));
			// (B-12 and long) or authored.
			PropertyMixedCondition lOther = new PropertyMixedCondition();
			lOther.AddCondition(lIsB12);
			lOther.AddCondition(lIsLong, ConditionOperator.And);
			lOther.AddCondition(lIsAuthored, ConditionOperator.Or);
			// (true and false) or false = false.
			Assert.False(lOther.IsSatisfiedBy(lProperties));
		}

		[Fact]
		public void BlankConditionsHoldForMissingAndEmptyProperties()
		{
			UniversalPropertyList lProperties = new UniversalPropertyList();
			lProperties.Add(new UniversalProperty(UniversalPropertyDefinitions.Code.Id, new TextProperty("B-12")));
			lProperties.Add(new UniversalProperty(UniversalPropertyDefinitions.Author.Id, new TextProperty(string.Empty)));

			// Blank and NotBlank compare against no value, so null is passed as the condition
			// value.
			Assert.True(new PropertyFieldCondition(UniversalPropertyDefinitions.Code, PropertyOperator.NotBlank, null).IsSatisfiedBy(lProperties));
			Assert.False(new PropertyFieldCondition(UniversalPropertyDefinitions.Code, PropertyOperator.Blank, null).IsSatisfiedBy(lProperties));
			// An empty text counts as blank, just like Length, which is not in the set at all.
			Assert.True(new PropertyFieldCondition(UniversalPropertyDefinitions.Author, PropertyOperator.Blank, null).IsSatisfiedBy(lProperties));
			Assert.True(new PropertyFieldCondition(UniversalPropertyDefinitions.Length, PropertyOperator.Blank, null).IsSatisfiedBy(lProperties));
		}

		[Fact]
		public void ConditionsAreWrittenAndReadBackWithTheirDefinitions()
		{
			PropertyOrCondition lCondition = new PropertyOrCondition(new PropertyCondition[] { new PropertyFieldCondition(UniversalPropertyDefinitions.Code, PropertyOperator.StartWith, new TextProperty("B-")) });

			MemoryStream lStream = new MemoryStream();
			// ReadNew rebuilds an object of the type that was written, hence the cast to
			// PropertyOrCondition.
			Persistence.Write(lCondition, new BinaryWriter(lStream));
			lStream.Position = 0;
			PropertyOrCondition lRead = (PropertyOrCondition)Persistence.ReadNew(new BinaryReader(lStream) { FileVersion = SX.Version.Current });

			PropertyFieldCondition lField = (PropertyFieldCondition)lRead.Conditions[0];
			// Same rather than Equal: the definition read back is the shared static instance, not
			// a copy of it.
			Assert.Same(UniversalPropertyDefinitions.Code, lField.PropertyDefinition);
			Assert.Equal(PropertyOperator.StartWith, lField.PropertyOperator);
			Assert.Equal("B-", ((TextProperty)lField.Value).Value);
		}
	}
}
