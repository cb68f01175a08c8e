/*
 * Holds one named mail-merge output as raw bytes.
 */
namespace BrireVel.Common
{
    public class MailMergeResult
    {
        public MailMergeResult()
        {
        }

        public string Name { get; set; }
        public byte[] Blob { get; set; }
    }
}
