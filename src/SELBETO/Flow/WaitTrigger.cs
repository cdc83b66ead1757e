/*
 * Condition whose Check sets OnWait and whose OnRun returns nodeState unchanged.
 */
namespace SELBETO.Flow
{
    public class WaitTrigger : Condition
    {
        public override void Check(object _data = null)
        {
            base.Check(null);
            nodeState = NodeState.OnWait;
        }

        public override NodeState OnRun()
        {
            return nodeState;
        }
    }
}
