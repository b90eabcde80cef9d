/*
 * Attribute that carries one field name, set by its constructor, for an inspector drawer to read;
 * it has no behavior of its own.
 */
using UnityEngine;

namespace Hive.Inspector.ArrayElementTitles {
    //===========================================================

    public class ArrayElementTitleAttribute : PropertyAttribute
    {
        public string FieldName;

        public ArrayElementTitleAttribute(string fieldName)
        {
            this.FieldName = fieldName;
        }
    }
}
