/*
 * Keeps the drafting scale list as static state shared by all callers. The static constructor
 * builds DefaultStandardScales, eighteen values (1.0 to 2.0 in steps of 0.1, then 3.0 to 9.0), and
 * leaves scales empty. Start fills scales from Config and End writes it back, so Start must run
 * before the list is used and End must run for changes to persist.
 */
namespace ZalsaNia.Kernel.TX.Drafting
{
    using System.Reflection;
    using ZalsaNia.Kernel.SX;
    using ZalsaNia.Kernel.SX.Collections;
    using ZalsaNia.Kernel.SX.Collections.Generic;
    [Obfuscation(ApplyToMembers = false, Exclude = true)]
    public static class Session
    {
        public readonly static DoubleList DefaultStandardScales;
        static Session()
        {
            DoubleList list = new DoubleList(18);
            list.Add(1.0);
            list.Add(1.1);
            list.Add(1.2);
            list.Add(1.3);
            list.Add(1.4);
            list.Add(1.5);
            list.Add(1.6);
            list.Add(1.7);
            list.Add(1.8);
            list.Add(1.9);
            list.Add(2.0);
            list.Add(3.0);
            list.Add(4.0);
            list.Add(5.0);
            list.Add(6.0);
            list.Add(7.0);
            list.Add(8.0);
            list.Add(9.0);
            DefaultStandardScales = list;
            scales = new DoubleList();
        }
        internal static void Start()
        {
            // A missing or zero ScaleCount falls back to a copy of the defaults, so editing scales
            // never alters DefaultStandardScales. Otherwise each indexed Scales entry is read,
            // with 1.0 taken when an entry is absent.
            int intValue = Config.GetIntValue(typeof(Session), "ScaleCount", 0);
            if (intValue == 0)
            {
                scales = new DoubleList(DefaultStandardScales);
            }
            else
            {
                scales = new DoubleList(intValue);
                for (int i = 0; i < intValue; i = checked(i + 1))
                {
                    double doubleValue = Config.GetDoubleValue(typeof(Session), i, "Scales", 1.0);
                    scales.InsertSortedIfNew(doubleValue);
                }
            }
        }
        internal static void End()
        {
            // Deleting first means an empty list stores no count, so the next Start uses the
            // defaults.
            Config.DeleteAll(typeof(Session));
            if (!scales.IsEmpty)
            {
                Config.SetIntValue(typeof(Session), "ScaleCount", 0, scales.Count);
                for (int i = 0; i < scales.Count; i = checked(i + 1))
                {
                    Config.SetDoubleValue(typeof(Session), i, "Scales", 0.0, scales[i]);
                }
            }
        }
        private static DoubleList scales;
        public static DoubleList Scales
        {
            get { return scales; }
            set { scales = value; }
        }
    }
}
