/*
 * Marker attribute carrying no data; with no AttributeUsage, it can be placed on any target.
 */
using System;

namespace SELBETO
{
    public class Inject : Attribute
    {
        public Inject()
        {

        }
    }
}
