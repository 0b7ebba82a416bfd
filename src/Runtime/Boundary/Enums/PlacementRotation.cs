/*
 * Declares a serializable three-member enum, numbered from zero in declaration order.
 */
using System;

namespace BoundaryEditorTools.Runtime
{
    [Serializable]
    public enum PlacementRotation
    {
        Length,
        Width,
        Random,
    }
}
