using System;

/// <summary>Base of every Table_X; global, as the level editor names it without hcore.</summary>
public class Table
{
}

namespace hcore
{
    public delegate void LoadFileCallback();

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
