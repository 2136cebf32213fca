/*
 * Carries a consult match change: new account, queued value and reason.
 */
namespace JalriNix
{
    public class ConsultMatchChangeJson
    {
        public string new_account { get; set; }
        public int queued { get; set; }
        public string reason { get; set; }
    }
}
