// Stand-in for the platform server: its commands, each computing its answer from the data file
// and the posted body, in the platform's answer shape {resultCode, msg, result}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace AppmServer
{
    static class Commands
    {
        static Dictionary<string, object> Ok(object result)
        {
            return new Dictionary<string, object> { { "resultCode", "0" }, { "msg", "" }, { "result", result } };
        }

        static IEnumerable<Dictionary<string, object>> Section(Dictionary<string, object> data, string name)
        {
            object items;
            return data.TryGetValue(name, out items) && items is IList
                ? ((IList)items).Cast<Dictionary<string, object>>()
                : Enumerable.Empty<Dictionary<string, object>>();
        }

        static string Text(Dictionary<string, object> item, string key)
        {
            object value;
            return item.TryGetValue(key, out value) && value != null ? Convert.ToString(value) : null;
        }

        // {type, storeId} -> the newest version of that program type among the "clientVersions"
        // entries that name no store or name this store; no entry gives no version.
        public static object GetClientVersion(Dictionary<string, object> data, Dictionary<string, object> body)
        {
            string type = Text(body, "type"), storeId = Text(body, "storeId");
            Dictionary<string, object> newest = Section(data, "clientVersions")
                .Where(v => Text(v, "type") == type && (Text(v, "storeId") == null || Text(v, "storeId") == storeId))
                .OrderByDescending(v => new Version(Text(v, "version")))
                .FirstOrDefault();
            if (newest == null)
                return Ok(null);
            return Ok(new Dictionary<string, object>
            {
                { "version", Text(newest, "version") },
                { "compatibleVersion", Text(newest, "compatibleVersion") },
                { "fileUrl", Program.FileUrl(Text(newest, "file")) },
                { "changeLog", Text(newest, "changeLog") },
            });
        }
    }
}
