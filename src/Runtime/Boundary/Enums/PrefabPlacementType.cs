/*
 * Declares a serializable two-member enum, numbered 0 and 1 in declaration order.
 */
using System;

namespace BoundaryEditorTools.Runtime
{
    [Serializable]
    public enum PrefabPlacementType
    {
        BestFit,
        PostAndFill,
    }
}
