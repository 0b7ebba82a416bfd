/*
 * Declares a serializable two-member enum; its first member is numbered 0.
 */
using System;

namespace BoundaryEditorTools.Runtime
{
    [Serializable]
    public enum UpwardOrientation
    {
        FollowPath,
        StraightUp,
    }
}
