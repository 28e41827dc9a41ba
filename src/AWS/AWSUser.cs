/*
 * Request body that AWSSlot serializes with Json.NET: an operation, a table name and a
 * string-to-string item map, which default to create, user and empty.
 */
using System.Collections.Generic;

namespace AWS
{
    public class AWSUser
    {
        public string operation { get; set; }
        public string TableName { get; set; }
        public Dictionary<string, string> Item { get; set; }

        public AWSUser()
        {
            operation = "create";
            TableName = "user";
            Item = new Dictionary<string, string>();
        }
    }
    
}
