/*
 * Declares a serializable two-member enum whose implicit numbers follow declaration order.
 */
using System;

namespace BoundaryEditorTools.Runtime
{
    [Serializable]
    public enum PrefabSelectionType
    {
        Random,
        Efficient,
    }
}
