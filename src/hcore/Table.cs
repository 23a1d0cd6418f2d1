using System;

namespace hcore
{
    public delegate void LoadFileCallback();

    public class Table
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TableMemberAttribute : Attribute
    {
        public int columnIndex;
        public bool isUniqueKey;
        public bool isGroupKey;

        public TableMemberAttribute(int columnIndex, bool isUniqueKey, bool isGroupKey)
        {
            this.columnIndex = columnIndex;
            this.isUniqueKey = isUniqueKey;
            this.isGroupKey = isGroupKey;
        }
    }
}
