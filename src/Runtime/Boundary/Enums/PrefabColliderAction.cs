/*
 * Declares a serializable three-member enum; None comes last, so it is numbered 2.
 */
using System;

namespace BoundaryEditorTools.Runtime
{
    [Serializable]
    public enum PrefabColliderAction
    {
        Delete,
        SetToTrigger,
        None,
    }
}
