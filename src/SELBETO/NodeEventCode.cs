/*
 * Defines a single node event code string, tagged with CodeClass and CodeParameter attributes.
 */
namespace SELBETO
{
    [CodeClass("NodeEventCode", typeof(NodeEventCode))]
    public class NodeEventCode
    {
      
        [CodeParameter("NODE_SEND_MSSAGE", NODE_SEND_MSSAGE)]
        public const string NODE_SEND_MSSAGE = "NODE_SEND_MSSAGE";
    }
}
