namespace talvevik.jalratix.mobile.android.DataSource
{
    /// <summary>
    /// A tableau by group name and tableau id, written "group\id".
    /// </summary>
    public class TableauUri
    {
        public string TableauGroupName { get; private set; }

        public string TableauId { get; private set; }

        public TableauUri(string tableauGroupName, string tableauId)
        {
            TableauGroupName = tableauGroupName;
            TableauId = tableauId;
        }

        public override string ToString()
        {
            return TableauGroupName + "\\" + TableauId;
        }

        /// <summary>
        /// Splits at the last backslash. Null when the text is null or a part is empty.
        /// </summary>
        public static TableauUri Parse(string uri)
        {
            int separator = uri == null ? -1 : uri.LastIndexOf('\\');
            if (separator <= 0 || separator == uri.Length - 1)
            {
                return null;
            }
            return new TableauUri(uri.Substring(0, separator), uri.Substring(separator + 1));
        }

        public TableauUri Clone()
        {
            return new TableauUri(TableauGroupName, TableauId);
        }

        public override bool Equals(object obj)
        {
            var other = obj as TableauUri;
            return other != null && other.TableauGroupName == TableauGroupName && other.TableauId == TableauId;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
