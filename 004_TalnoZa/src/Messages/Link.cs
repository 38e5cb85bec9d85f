/*
 * Delegate for link events that pass a LinkArgs payload to handlers.
 */
namespace TalnoZa.Messages
{
    public delegate void LinkEventHandler(object sender, LinkArgs e);
}
