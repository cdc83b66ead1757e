/*
 * Decorator whose OnRun returns its child's OnRun result unchanged on each tick.
 */
namespace SELBETO.Flow
{
    public class WatiNodeCompleted : Decorator
    {
        public override NodeState OnRun()
        {
            return Node.OnRun();
        }
    }
}
