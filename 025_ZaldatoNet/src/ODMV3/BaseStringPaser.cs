/*
 * Parses one comma-separated string of key=value pairs in the constructor into a dictionary, which
 * GetParamenter then searches by exact, case-sensitive key, returning null for a missing key; for
 * example "port=3,mode=1" gives port→3 and mode→1.
 */
using System;
using System.Collections.Generic;

namespace Zaldato.Net.ODMV3
{
    public abstract class BaseStringPaser
    {
        Dictionary<string, string> _odmDriverStringArray = new Dictionary<string, string>();
        public BaseStringPaser(string odmDriverString)
        {
            string[] odmDriverStringArrayPre = odmDriverString.Split(',');
            string[] odmDriverStringArrayPost;
            foreach (string item in odmDriverStringArrayPre)
            {
                // split the entry and add it to the dictionary
                odmDriverStringArrayPost = item.Split(new char[] { '=' });
                // Add throws on a repeated key, an entry without '=' fails at index 1, and text
                // after a second '=' is dropped, so "a=1=2" stores "1".
                _odmDriverStringArray.Add(odmDriverStringArrayPost[0], odmDriverStringArrayPost[1]);
            }    
        }

        public string GetParamenter(string parameter) 
        {
            String retStr = null;
            if (_odmDriverStringArray.ContainsKey(parameter))
            {
                retStr = _odmDriverStringArray[parameter];
            }

            return retStr;
        }
    }
}
