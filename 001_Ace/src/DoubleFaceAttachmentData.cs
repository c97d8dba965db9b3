using UnityEngine;
using BrareNia.Attachment;

/// <summary>
/// Component on a 2D door/window/opening object of the accurate drawing: the engine attachment it shows.
/// </summary>
public class DoubleFaceAttachmentData : MonoBehaviour
{
	public DoubleFaceAttachment myDoubleFaceAttachment;
}
