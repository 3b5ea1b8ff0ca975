/*
 * Bone transform inheritance modes as flags. OnlyTranslation, 7, combines bits 1, 2 and 4, and
 * NoScaleOrReflection, 6, combines bits 2 and 4.
 */
using System;
using UnityEngine;

using Attachment = Spine.Attachment;
using AttachmentType = Spine.AttachmentType;
using Timeline = Spine.Timeline;
using CurveTimeline = Spine.CurveTimeline;
using BoneTimeline = Spine.BoneTimeline;
using SlotTimeline = Spine.SlotTimeline;

namespace Spine {
	[Flags]
	public enum TransformMode {
		Normal = 0,
		OnlyTranslation = 7,
		NoRotationOrReflection = 1,
		NoScale = 2,
		NoScaleOrReflection = 6
	}
}
