/*
 * Condition node kinds as bytes 1 to 4; zero matches no member.
 */
namespace ZalsaNia.Kernel.TX.Properties.Conditions
{
    public enum PropertyConditionType : byte
    {
        Field = 1,
        And = 2,
        Or = 3,
        Mixed = 4
    }
}
