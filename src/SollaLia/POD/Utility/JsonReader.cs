/*
 * Parses JSON text into plain .NET values: objects become Dictionary<string, object>, arrays
 * become List<object>, whole numbers become long, numbers with a decimal point become double, and
 * true, false and null map to their usual values. Parsing is recursive descent over one cursor,
 * _index, which points at the last consumed character. Each completed value pushes one
 * JsonProperty onto a shared stack, and a closing bracket pops its children into the container's
 * placeholder. Any error sets _isFailed, which KeepParsing checks throughout, and Deserialize then
 * returns null. The top level must be an object or an array.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SollaLia.POD.Utility
{
    /// <summary>
    /// All parse state lives in instance fields and is reset by Deserialize for each non-null
    /// input. A reader can therefore be reused for successive documents, but not by concurrent
    /// calls.
    /// </summary>
    public class JsonReader
    {
        private bool _isEnd = false;
        private bool _isFailed = false;
        private string _jsonString = string.Empty;
        /// <summary>
        /// -1 means nothing has been consumed yet. PeekToken looks at _index + 1, and NextToken
        /// advances before reading.
        /// </summary>
        private int _index = -1;
        private Stack<JsonProperty> _stack = new Stack<JsonProperty>();

        public JsonReader()
        {
        }

        public object Deserialize(string data)
        {
            // Null input skips parsing. The state left by any earlier call never satisfies the
            // check below, so null input always yields null.
            if (data != null)
            {
                _jsonString = data;
                _index = -1;
                _isEnd = false;
                _isFailed = false;
                _stack.Clear();
                Parse();
            }

            // Success needs the end of input reached without error and exactly one value on the
            // stack. "{}{}" parses two top-level objects and leaves two entries, so it returns
            // null; "" reaches the end with none.
            if (_isFailed == false && _isEnd == true && _stack.Count == 1)
            {
                JsonProperty property = _stack.Pop();
                return property.Data;
            }
            else
            {
                return null;
            }
        }

        private void Parse()
        {
            // Keeps reading top-level values until NextToken reports the end with '\0'. Anything
            // other than an opening bracket at the top level fails.
            while (KeepParsing() == true)
            {
                char ch = NextToken();
                switch (ch)
                {
                    case '{':
                        ParseObject();
                        break;
                    case '[':
                        ParseArray();
                        break;
                    case '\0':
                        _isEnd = true;
                        break;
                    default:
                        _isFailed = true;
                        break;
                }
            }
        }

        private void ParseObject()
        {
            int propertyCount = 0;
            JsonProperty property;
            // The placeholder is pushed before the members so that, after 2 × propertyCount
            // entries are popped, it is next on the stack.
            _stack.Push(new JsonProperty(PropertyType.OBJECT));
            // The '}' check applies only before the first member. So {} is an empty object, while
            // a trailing comma as in {"a":1,} sends '}' to ParseLabel, which fails.
            while (KeepParsing() == true && (propertyCount > 0 || PeekToken() != '}'))
            {
                ParseLabel();
                if (NextToken() == ':')
                {
                    ParseProperty();
                }
                else
                {
                    _isFailed = true;
                }
                propertyCount++;
                if (PeekToken() == ',')
                {
                    NextToken();
                    continue;
                }
                else
                {
                    break;
                }
            }

			// ParseObject is entered with '{' already consumed, so the matching '}' must follow
			// the last member here.
			if(KeepParsing() == true)
			{
	            if (NextToken() == '}')
	            {
	                Dictionary<string, object> table = new Dictionary<string, object>();
	                for (; propertyCount > 0; propertyCount--)
	                {
	                    // Entries come off in reverse, each value before its key. Dictionary.Add
	                    // throws on a duplicate key and nothing here catches it, so {"a":1,"a":2}
	                    // makes Deserialize throw rather than return null.
	                    JsonProperty value = _stack.Pop();
	                    JsonProperty lable = _stack.Pop();
	                    table.Add((string)lable.Data, value.Data);
	                }
	                // Stores the finished table in the placeholder and pushes it back as a single
	                // value for the enclosing container.
	                property = _stack.Pop();
	                property.Data = table;
	                _stack.Push(property);
	            }
	            else
	            {
	                _isFailed = true;
	            }
			}
        }

        private void ParseArray()
        {
            int valueCount = 0;
            bool isClosed = false;
            // Like ParseObject, this is entered after '[' is consumed. The ']' shortcut applies
            // only before the first value, so [] is an empty list, and [1,] fails when
            // ParseProperty meets ']'.
            _stack.Push(new JsonProperty(PropertyType.ARRAY));;
            while (KeepParsing() == true)
            {
                if (valueCount > 0 || PeekToken() != ']')
                {
                    ParseProperty();
                    valueCount++;
                }
                // After each value, the next non-whitespace character must be ',' or ']'.
                char c = NextToken();
                switch (c)
                {
                    case ',':
                        break;
                    case ']':
                        isClosed = true;
                        break;
                    default:
                        _isFailed = true;
                        break;
                }

                if (isClosed)
                {
                    List<JsonProperty> propertyList = new List<JsonProperty>();
                    List<object> dataList = new List<object>();
                    // Popping reverses the order and the second loop restores it. For [1,2] the
                    // stack yields 2 then 1, and dataList ends as 1, 2.
                    for (; valueCount > 0; valueCount--)
                    {
                        propertyList.Add(_stack.Pop());
                    }

                    JsonProperty property = _stack.Pop();
                    for (int i = (propertyList.Count - 1); i >= 0; i--)
                    {
                        dataList.Add(propertyList[i].Data);
                    }
                    property.Data = dataList;
                    _stack.Push(property);
                    break;
                }
            }
        }

        private void ParseLabel()
        {
            bool isDone = false;
            while (KeepParsing() == true && isDone == false)
            {
                // Keys must be quoted strings. PeekToken already skips whitespace, so any other
                // character, such as the start of an unquoted key, fails.
                char c = PeekToken();
                switch (c)
                {
                    case '"':
                        ParseString();
                        isDone = true;
                        break;
                    case ' ':
                        _index++;
                        break;
                    default:
                        _isFailed = true;
                        break;
                }
            }
        }

        private void ParseProperty()
        {
            if (KeepParsing() == true)
            {
                // Dispatches on the first non-whitespace character without consuming it, except
                // for brackets. Those are consumed here because ParseObject and ParseArray expect
                // them gone. PeekToken's whitespace skipping leaves _index just before the value,
                // so the sub-parsers start reading with NextToken(false).
                char c = PeekToken();
                switch (c)
                {
                    case '-':
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        ParseNumber();
                        break;
                    case '"':
                        ParseString();
                        break;
                    case 'f':
                    case 't':
                        ParseBoolean();
                        break;
                    case '{':
                        NextToken();
                        ParseObject();
                        break;
                    case '[':
                        NextToken();
                        ParseArray();
                        break;
                    case 'n':
                    case 'N':
                        ParseNull();
                        break;
                    default:
                        _isFailed = true;
                        break;
                }
            }
        }

        private void ParseNull()
        {
            if (KeepParsing() == true)
            {
                char ch = PeekToken();
                if (ch == 'n')
                {
                
                    // Matches the exact letters with whitespace skipping off. Only all-lowercase
                    // null or all-uppercase NULL is recognised, and either pushes a NULL entry
                    // whose Data is null.
                    if (NextToken(false) == 'n' && NextToken(false) == 'u' && NextToken(false) == 'l' && NextToken(false) == 'l')
                    {
                        JsonProperty property = new JsonProperty(PropertyType.NULL);
                        property.Data = null;
                        _stack.Push(property);
                    }
                }
                else if (ch == 'N')
                {
                    
                    if (NextToken(false) == 'N' && NextToken(false) == 'U' && NextToken(false) == 'L' && NextToken(false) == 'L')
                    {
                        JsonProperty property = new JsonProperty(PropertyType.NULL);
                        property.Data = null;
                        _stack.Push(property);
                    }
                }
                else
                {
                    _isFailed = true;
                }
            }
        }

        private void ParseNumber()
        {
            bool isDecimals = false;
            string value = string.Empty;
            // Reads characters without skipping whitespace until the next non-whitespace character
            // is '}', ']' or ','. A number must therefore sit inside a container; at the end of
            // the text, NextToken returns '\0', which fails.
            while(KeepParsing() == true)
            {
                char c = NextToken(false);
                switch(c)
                {
                    case '-':
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        // '-' is accepted in any position here. Misplaced signs such as 1-2 are
                        // rejected later, when long.Parse throws and the catch sets _isFailed.
                        value += c;
                        break;
                    case '.':
                        if (isDecimals == true)
                        {
                            _isFailed = true;
                        }
                        else
                        {
                            value += c;
                            isDecimals = true;
                        }
                        break;
                    default:
                        // Exponents such as 1e5 fail here, since 'e' is not accepted.
                        _isFailed = true;
                        break;
                }

                if (PeekToken() == '}' || PeekToken() == ']' || PeekToken() == ',')
                {
                    break;
                }
            }

            try
            {
                // A decimal point selects double, so 2.0 is stored as a double and 2 as a long. A
                // whole number beyond the long range, such as 9223372036854775808, throws
                // OverflowException, which is caught below.
                if (isDecimals == true)
                {
                    double doubleValue = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                    JsonProperty property = new JsonProperty(PropertyType.DOUBLE);
                    property.Data = doubleValue;
                    _stack.Push(property);
                }
                else
                {
                    long longValue = long.Parse(value);
                    JsonProperty property = new JsonProperty(PropertyType.LONG);
                    property.Data = longValue;
                    _stack.Push(property);
                }
            }
            catch
            {
                _isFailed = true;
            }
        }

        private void ParseBoolean()
        {
            if (KeepParsing() == true)
            {
                char ch = PeekToken();
                if (ch == 't')
                {
                    if (NextToken(false) == 't' && NextToken(false) == 'r' && NextToken(false) == 'u' && NextToken(false) == 'e')
                    {
                        JsonProperty property = new JsonProperty(PropertyType.BOOLEAN);
                        property.Data = true;
                        _stack.Push(property);
                    }
                }
                else if (ch == 'f')
                {
                    if (NextToken(false) == 'f' && NextToken(false) == 'a' && NextToken(false) == 'l' && NextToken(false) == 's' && NextToken(false) == 'e')
                    {
                        JsonProperty property = new JsonProperty(PropertyType.BOOLEAN);
                        property.Data = false;
                        _stack.Push(property);
                    }
                }
                else
                {
                    _isFailed = true;
                }
            }
        }

        private void ParseString()
        {
            bool isComplete = false;
            string value = string.Empty;
            // Steps over the opening quote, which PeekToken left at _index + 1.
            _index++;

            while (KeepParsing() == true)
            {
                char c = NextToken(false);
                if (c == '"')
                {
                    isComplete = true;
                    break;
                }
                else if (c == '\\')
                {
                    // Only the escapes listed below are understood; others such as \b or \f fail.
                    char escaped = NextToken(false);
                    switch (escaped)
                    {
                        case '\\':
                            value += '\\';
                            break;
                        case 'n':
                            value += '\n';
                            break;
                        case '"':
                            value += '\"';
                            break;
                        case 't':
                            value += '\t';
                            break;
                        case '/':
                            value += '/';
                            break;
                        case 'r':
                            value += '\r';
                            break;
                        case 'u':
                            ushort code = 0;
                            _isFailed = _index + 4 >= _jsonString.Length || !ushort.TryParse(_jsonString.Substring(_index + 1, 4), System.Globalization.NumberStyles.AllowHexSpecifier, null, out code);
                            value += (char)code;
                            _index += 4;
                            break;
                        default:
                            _isFailed = true;
                            break;
                    }
                }
                else
                {
                    value += c;
                }
            }

            // Running out of input before a closing quote leaves isComplete false and fails the
            // parse.
            if (isComplete == true)
            {
                JsonProperty property = new JsonProperty(PropertyType.STRING);
                property.Data = value;
                _stack.Push(property);
            }
            else
            {
                _isFailed = true;
            }
        }

        /// <summary>
        /// Returns the next character without consuming it. When skipping whitespace, though, it
        /// does advance _index over that whitespace, so a later NextToken(false) lands on the
        /// peeked character. '\0' signals the end of input.
        /// </summary>
        private char PeekToken(bool ignoreWhiteSpace = true)
        {
            if (_index + 1 < _jsonString.Length)
            {
                if (ignoreWhiteSpace == true)
                {
                    while (" \t\r\n".IndexOf(_jsonString[_index + 1]) >= 0)
                    {
                        _index++;
                        if (_index + 1 >= _jsonString.Length)
                        {
                            return '\0';
                        }
                    }
                }
                return _jsonString[_index + 1];
            }
            else
            {
                return '\0';
            }
        }

        /// <summary>
        /// Advances first, then returns the character at the new position. Past the end it keeps
        /// returning '\0', so a literal NUL character in the text also reads as the end.
        /// </summary>
        private char NextToken(bool ignoreWhiteSpace = true)
        {
            _index++;
            if (_index < _jsonString.Length)
            {
                if (ignoreWhiteSpace == true)
                {
                    while (" \t\r\n".IndexOf(_jsonString[_index]) >= 0)
                    {
                        _index++;
                        if (_index >= _jsonString.Length)
                        {
                            return '\0';
                        }
                    }
                }
                return _jsonString[_index];
            }
            else
            {
                return '\0';
            }
        }

        private bool KeepParsing()
        {
            return !_isEnd && !_isFailed;
        }

        /// <summary>
        /// Carries one parsed value on the stack. For a container, this is the placeholder until
        /// its closing bracket fills Data.
        /// </summary>
        private class JsonProperty
        {
            public PropertyType Type;
            public object Data;

            public JsonProperty(PropertyType type)
            {
                Type = type;
            }
        }

        private enum PropertyType
        {
            NULL = 0,
            LONG,
            STRING,
            DOUBLE,
            BOOLEAN,
            OBJECT,
            ARRAY
        }
    }
}
