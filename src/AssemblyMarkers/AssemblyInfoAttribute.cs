/*
 * Attribute taking one string argument, which its constructor discards unused.
 */
using System;

namespace AssemblyMarkers
{
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {

        }
    }
}
