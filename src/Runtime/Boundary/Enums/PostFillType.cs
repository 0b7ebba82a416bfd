/*
 * Declares a serializable two-member enum; reordering members changes their implicit numbers.
 */
using System;

namespace BoundaryEditorTools.Runtime
{
    [Serializable]
    public enum PostFillType
    {
        Fill,
        Post,
    }
}
