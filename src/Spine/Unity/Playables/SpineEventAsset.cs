/*
 * Delegate for handlers that receive a Spine Event.
 */
using Spine.Unity.AttachmentTools;

namespace Spine.Unity.Playables {
	public delegate void SpineEventDelegate(Event e);
}
