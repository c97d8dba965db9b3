/*
 * Returns the largest Specification.Width among the attachments, or 0 for an empty list; zero or
 * negative widths never raise it above 0.
 */
using System.Collections.Generic;
using BrareNia.Attachment;

namespace BrareNia
{
    public static class FindDoubleFaceAttachmentMaxWidth
    {
        public static int FindMaxWidth(List<DoubleFaceAttachment> attachments)
        {
            int max = 0;
            foreach (var doubleFaceAttachment in attachments)
            {
                if (doubleFaceAttachment.Specification.Width > max)
                {
                    max = doubleFaceAttachment.Specification.Width;
                }
            }
            return max;
        }
    }
}
