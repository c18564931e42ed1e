/*
 * How conditions are joined: None = 0, And = 1, Or = 2.
 */
namespace ZalsaNia.Kernel.TX.Properties
{
    public enum ConditionOperator : byte
    {
        None,
        And,
        Or
    }
}
