/*
 * Declares a class with no members that carries no data.
 */
namespace torsaTo.common
{
    public class EmptyParam
    {
    }
}
