/*
 * Parses JSON text whose top level is an object or array into nested Dictionary<string, object>,
 * List<object>, long, double, string, bool and null values. A single cursor, _index, walks the
 * string: NextToken consumes a character, PeekToken looks ahead, and both can skip whitespace.
 * Each parse method pushes one JsonProperty onto a shared stack. Objects and arrays first push a
 * marker and let their children push above it. When the closing token is read, they pop the
 * children and store the built collection in the marker. Parse errors set _isFailed instead of
 * throwing, KeepParsing passes that to every loop, and Deserialize then returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace SollaLia.Foundation
{
    /// <summary>
    /// Reads a json string into dictionaries, lists and values.
    /// </summary>
    public class JsonReader
    {
        /// <summary>
        /// Json property class, representing a node of the parsed json.
        /// </summary>
        private class JsonProperty
        {
            /// <summary>
            /// Kind of value the node holds. Data carries the converted value, or, for object and
            /// array markers, the finished Dictionary or List once their closing token is read.
            /// </summary>
            public PropertyType Type;
            public object Data;

            public JsonProperty(PropertyType type)
            {
                this.Type = type;
            }
        };

        /// <summary>
        /// Represents the json property types.
        /// </summary>
        private enum PropertyType
        {
            NULL,
            LONG,
            STRING,
            DOUBLE,
            BOOLEAN,
            OBJECT,
            ARRAY
        }

        private bool _isEnd = false;
        private bool _isFailed = false;
        private string _jsonString = string.Empty;
        /// <summary>
        /// Index of the last consumed character. -1 means nothing is consumed yet, so the next
        /// character to read is at _index + 1.
        /// </summary>
        private int _index = -1;
        /// <summary>
        /// Holds finished values and open object/array markers. A successful parse leaves exactly
        /// one entry, the root.
        /// </summary>
        private Stack<JsonProperty> _stack = new Stack<JsonProperty>();

        /// <summary>
        /// Constructor that initializes a json reader.
        /// </summary>
        public JsonReader()
        { }

        /// <summary>
        /// Perform deserialize a json string to an object.
        /// </summary>
        /// <param name="data">The deserialized json string.</param>
        /// <returns>Returns the object of deserializing the json string.</returns>
        public object Deserialize(string data)
        {
            // A null string skips both the reset and parsing. The check below then returns null,
            // because either no earlier call finished with exactly one value, or that call already
            // popped it.
            if (data != null)
            {
                this._jsonString = data;
                this._index = -1;
                this._isEnd = false;
                this._isFailed = false;
                this._stack.Clear();
                Parse();
            }

            // Success needs no failure, the end of input reached, and exactly one root value. "{}
            // {}" leaves two values and yields null, as does empty or whitespace-only input, which
            // leaves none.
            if (!this._isFailed && this._isEnd && this._stack.Count == 1)
            {
                return this._stack.Pop().Data;
            }

            return null;
        }

        /// <summary>
        /// Parsing json data in the loop.
        /// </summary>
        private void Parse()
        {
            // Only an object or array may open the document; a bare number or string at the top
            // sets the failure flag. The loop keeps reading values until '\0' marks the end.
            while (KeepParsing())
            {
                switch (NextToken())
                {
                    case '{':
                        {
                            ParseObject();
                            break;
                        }
                    case '[':
                        {
                            ParseArray();
                            break;
                        }
                    // NextToken returns '\0' once the cursor passes the end of the string.
                    case '\0':
                        {
                            _isEnd = true;
                            break;
                        }
                    default:
                        {
                            _isFailed = true;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Parse json object.
        /// </summary>
        private void ParseObject()
        {
            // Counts label/value pairs pushed above this object's marker, so the closing step
            // knows how many pairs to pop.
            int propertyCount = 0;

            // The caller has already consumed the opening brace. This marker sits below every pair
            // pushed for this object.
            _stack.Push(new JsonProperty(PropertyType.OBJECT));

            while (KeepParsing())
            {
                // An empty object "{}" has no label before its closing brace.
                if (propertyCount == 0 && this.PeekToken() == '}')
                {
                    break;
                }
                // ParseLabel pushes the key string and ParseProperty then pushes its value, so
                // each pair adds two stack entries.
                this.ParseLabel();

                if (this.NextToken() == ':')
                {
                    this.ParseProperty();
                }
                else
                {
                    this._isFailed = true;
                }

                propertyCount++;
                // A comma leads to another pair; anything else ends the list and must then be '}'.
                // A trailing comma as in {"a":1,} fails in ParseLabel, which finds '}' instead of
                // a quote.
                if (this.PeekToken() == ',')
                {
                    this.NextToken();
                }
                else
                {
                    break;
                }
            }

            if (this.KeepParsing())
            {
                if (this.NextToken() == '}')
                {
                    Dictionary<string, object> properties =
                        new Dictionary<string, object>();

                    // Pairs are popped in reverse order; a repeated label sets the failure flag.
                    while (propertyCount > 0)
                    {
                        // For {"a":1,"b":2} the stack reads marker, "a", 1, "b", 2. The first pass
                        // pops 2 then "b", and the second pops 1 then "a".
                        JsonProperty value = this._stack.Pop();
                        JsonProperty key = this._stack.Pop();
                        if (!properties.TryAdd((string)key.Data, value.Data))
                        {
                            this._isFailed = true;
                        }
                        propertyCount--;
                    }

                    // With all pairs gone the marker is on top again. It is reused as the object's
                    // node, with the dictionary as its value.
                    JsonProperty jsonObj = this._stack.Pop();
                    jsonObj.Data = properties;
                    this._stack.Push(jsonObj);
                }
                else
                {
                    this._isFailed = true;
                }
            }
        }

        /// <summary>
        /// Parse json array.
        /// </summary>
        private void ParseArray()
        {
            bool isParseCompleted = false;
            int propertyCount = 0;

            // The caller has already consumed '['. Element values are pushed above this marker.
            _stack.Push(new JsonProperty(PropertyType.ARRAY));

            while (KeepParsing())
            {
                // An empty array "[]" has no value before its closing bracket.
                if (propertyCount > 0 || PeekToken() != ']')
                {
                    ParseProperty();
                    propertyCount++;
                }

                // After each value the next non-whitespace character must be ',' to continue or
                // ']' to finish.
                switch (NextToken())
                {
                    case ',':
                        {
                            break;
                        }
                    case ']':
                        {
                            isParseCompleted = true;
                            break;
                        }
                    default:
                        {
                            _isFailed = true;
                            break;
                        }
                }

                if (isParseCompleted)
                {
                    List<JsonProperty> elements =
                        new List<JsonProperty>();
                    List<object> arrayList = new List<object>();

                    // Elements come off the stack last first, so the elements list is reversed and the
                    // loop below restores source order.
                    while (propertyCount > 0)
                    {
                        elements.Add(_stack.Pop());
                        propertyCount--;
                    }

                    JsonProperty jsonArray = _stack.Pop();
                    // For [1,2,3] the stack holds marker, 1, 2, 3. Popping gives elements 3, 2, 1,
                    // and this backward loop adds 1, 2, 3.
                    for (int i = elements.Count - 1; i >= 0; i--)
                    {
                        arrayList.Add(elements[i].Data);
                    }
                    jsonArray.Data = arrayList;
                    _stack.Push(jsonArray);
                    break;
                }
            }
        }

        /// <summary>
        /// Parse json object label.
        /// </summary>
        private void ParseLabel()
        {
            bool isParseCompleted = false;

            // Any first character other than a quote, such as an unquoted name or a '}' after a
            // trailing comma, sets the failure flag, which ends this loop.
            while (KeepParsing() && isParseCompleted == false)
            {
                // PeekToken skips the whitespace before a label.
                switch (PeekToken())
                {
                    case '"':
                        {
                            ParseString();
                            isParseCompleted = true;
                            break;
                        }
                    case ' ':
                        {
                            this._index++;
                            break;
                        }
                    default:
                        {
                            this._isFailed = true;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Parse json property.
        /// </summary>
        private void ParseProperty()
        {
            if (KeepParsing())
            {
                // PeekToken skips whitespace and leaves the cursor just before the value. The
                // scalar parsers need this because they read with NextToken(false) and do not skip
                // whitespace themselves.
                switch (PeekToken())
                {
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
                    case '-':
                        {
                            ParseNumber();
                            break;
                        }
                    case '"':
                        {
                            ParseString();
                            break;
                        }
                    case 't':
                    case 'f':
                        {
                            ParseBoolean();
                            break;
                        }
                    case '{':
                        {
                            // ParseObject and ParseArray expect their opening character to be
                            // consumed already, as Parse does at the top level, so it is consumed
                            // here first.
                            NextToken();
                            ParseObject();
                            break;
                        }
                    case '[':
                        {
                            NextToken();
                            ParseArray();
                            break;
                        }
                    case 'N':
                    case 'n':
                        {
                            ParseNull();
                            break;
                        }
                    default:
                        {
                            this._isFailed = true;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Parse null json element.
        /// </summary>
        private void ParseNull()
        {
            if (KeepParsing())
            {
                // Only "null" and "NULL" are accepted. A mismatch sets the failure flag.
                if (PeekToken() == 'n')
                {
                    // lowercase null.
                    if (NextToken(false) == 'n' &&
                        NextToken(false) == 'u' &&
                        NextToken(false) == 'l' &&
                        NextToken(false) == 'l')
                    {
                        // A node is pushed even for null, so the enclosing object's pair count and
                        // array's element count still match the stack.
                        JsonProperty jsonNull =
                            new JsonProperty(PropertyType.NULL);
                        jsonNull.Data = null;
                        _stack.Push(jsonNull);
                    }
                    else
                    {
                        _isFailed = true;
                    }
                }
                else if (PeekToken() == 'N')
                {
                    // uppercase null.
                    if (NextToken(false) == 'N' &&
                        NextToken(false) == 'U' &&
                        NextToken(false) == 'L' &&
                        NextToken(false) == 'L')
                    {
                        JsonProperty jsonNull =
                            new JsonProperty(PropertyType.NULL);
                        jsonNull.Data = null;
                        _stack.Push(jsonNull);
                    }
                    else
                    {
                        _isFailed = true;
                    }
                }
                else
                {
                    _isFailed = true;
                }
            }
        }

        /// <summary>
        /// Parse number json element.
        /// </summary>
        private void ParseNumber()
        {
            // Set by the first '.', which selects double parsing below; a second '.' sets the
            // failure flag.
            bool isDouble = false;
            string property = string.Empty;

            while (KeepParsing())
            {
                char c = NextToken(false);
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
                        {
                            // '-' is collected in any position. A misplaced one, as in "1-2",
                            // reaches long.Parse, fails there, and the catch sets the failure
                            // flag.
                            property += c;
                            break;
                        }
                    case '.':
                        {
                            if (isDouble)
                            {
                                this._isFailed = true;
                            }
                            else
                            {
                                property += c;
                                isDouble = true;
                            }

                            break;
                        }
                    default:
                        {
                            this._isFailed = true;
                            break;
                        }
                }

                // The number ends only before (whitespace and) '}', ']' or ','; an exponent such
                // as "1e5" sets the failure flag.
                if (PeekToken() == '}' ||
                    PeekToken() == ']' ||
                    PeekToken() == ',')
                {
                    break;
                }
            }

            // Text containing '.' parses as an invariant-culture double, and anything else as a
            // long. "-" alone, or 9223372036854775808, which overflows long, throws into the catch
            // and sets the failure flag.
            try
            {
                if (isDouble)
                {
                    double jsonNumber = double.Parse(property, CultureInfo.InvariantCulture);
                    JsonProperty jsonDouble =
                        new JsonProperty(PropertyType.DOUBLE);
                    jsonDouble.Data = jsonNumber;
                    _stack.Push(jsonDouble);
                }
                else
                {
                    // Leading zeros are accepted, so "007" gives 7.
                    long jsonInt = long.Parse(property);
                    JsonProperty jsonInteger =
                        new JsonProperty(PropertyType.LONG);
                    jsonInteger.Data = jsonInt;
                    _stack.Push(jsonInteger);
                }
            }
            catch
            {
                _isFailed = true;
            }
        }

        /// <summary>
        /// Parse boolean json element.
        /// </summary>
        private void ParseBoolean()
        {
            if (this.KeepParsing())
            {
                // Each NextToken(false) consumes one letter, starting with the one PeekToken saw.
                // The && chain stops reading at the first mismatching letter.
                if (this.PeekToken() == 't')
                {
                    // As with null, a partial match such as "tru" sets the failure flag.
                    if (this.NextToken(false) == 't' &&
                        this.NextToken(false) == 'r' &&
                        this.NextToken(false) == 'u' &&
                        this.NextToken(false) == 'e')
                    {
                        JsonProperty jsonTrue =
                            new JsonProperty(PropertyType.BOOLEAN);
                        jsonTrue.Data = true;
                        _stack.Push(jsonTrue);
                    }
                    else
                    {
                        _isFailed = true;
                    }
                }
                else if (PeekToken() == 'f')
                {
                    if (this.NextToken(false) == 'f' &&
                        this.NextToken(false) == 'a' &&
                        this.NextToken(false) == 'l' &&
                        this.NextToken(false) == 's' &&
                        this.NextToken(false) == 'e')
                    {
                        JsonProperty jsonFalse =
                            new JsonProperty(PropertyType.BOOLEAN);
                        jsonFalse.Data = false;
                        _stack.Push(jsonFalse);
                    }
                    else
                    {
                        _isFailed = true;
                    }
                }
                else
                {
                    _isFailed = true;
                }
            }
        }

        /// <summary>
        /// Perform the parsing process to convert the string data
        /// type to an JsonProperty type.
        /// </summary>
        private void ParseString()
        {
            bool isParseCompleted = false;
            string property = string.Empty;

            // Steps over the opening quote; callers leave the cursor just before it through
            // PeekToken.
            _index++;
            while (KeepParsing())
            {
                // Characters are read raw with NextToken(false), so whitespace inside the string
                // is kept.
                char c = NextToken(false);
                if (c == '"')
                {
                    isParseCompleted = true;
                    break;
                }
                else if (c == '\\')
                {
                    // The character after a backslash selects the escape. An unknown one, such as
                    // \x, sets the failure flag.
                    switch (NextToken(false))
                    {
                        case '\\':
                            {
                                property += '\\';
                                break;
                            }
                        case 'n':
                            {
                                property += '\n';
                                break;
                            }
                        case '"':
                            {
                                property += '\"';
                                break;
                            }
                        case 't':
                            {
                                property += '\t';
                                break;
                            }
                        case '/':
                            {
                                property += '/';
                                break;
                            }
                        case 'r':
                            {
                                property += '\r';
                                break;
                            }
                        case 'b':
                            {
                                property += '\b';
                                break;
                            }
                        case 'f':
                            {
                                property += '\f';
                                break;
                            }
                        case 'u':
                            {
                                // Four hex digits give one UTF-16 code unit.
                                ushort code;
                                if (_index + 4 < _jsonString.Length &&
                                    ushort.TryParse(_jsonString.Substring(_index + 1, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                                {
                                    property += (char)code;
                                    _index += 4;
                                }
                                else
                                {
                                    this._isFailed = true;
                                }
                                break;
                            }
                        default:
                            {
                                this._isFailed = true;
                                break;
                            }
                    }
                }else {
                    property += c;
                }
            }

            // A node is pushed only when the closing quote was read. The loop otherwise ends only
            // after a failure flag is set, so no partial string is pushed.
            if (isParseCompleted)
            {
                JsonProperty json = new JsonProperty(PropertyType.STRING);
                json.Data = property;
                _stack.Push(json);
            }
            else
            {
                _isFailed = true;
            }
        }

        /// <summary>
        /// Get the latest json property. This operation does not
        /// change the index of the resolver cursor.
        /// </summary>
        /// <param name="ignoreWhiteSpace">
        /// When true, json whitespace (space, tab, newline, carriage
        /// return) before the token is skipped and the cursor advances past it.
        /// </param>
        /// <returns>Returns the latest json property..</returns>
        private char PeekToken(bool ignoreWhiteSpace = true)
        {
            // Returns the character after the cursor. With whitespace skipping, _index moves onto
            // the last whitespace character so that a following NextToken(false) reads the token
            // itself. For "  {" from -1, the cursor ends at 1 and '{' is returned.
            if (_index + 1 < _jsonString.Length)
            {
                if (ignoreWhiteSpace)
                {
                    while (" \t\n\r".IndexOf(_jsonString[_index + 1]) >= 0)
                    {
                        _index++;
                        if (_index + 1 >= _jsonString.Length)
                        {
                            return '\x00';
                        }
                    }
                }

                return _jsonString[_index + 1];
            }

            // '\0' tells every caller that the input has ended.
            return '\x00';
        }

        /// <summary>
        /// Get the next json property. this operation will change
        /// the index of the resolver cursor.
        /// </summary>
        /// <param name="ignoreWhiteSpace">
        /// When true, json whitespace before the token is skipped.
        /// </param>
        /// <returns>Returns the next json property.</returns>
        private char NextToken(bool ignoreWhiteSpace = true)
        {
            // Advances first, so afterwards _index points at the returned character. Past the end
            // of the string it keeps returning '\0'.
            _index++;

            if (_index < _jsonString.Length)
            {
                if (ignoreWhiteSpace)
                {
                    while (" \t\n\r".IndexOf(_jsonString[_index]) >= 0)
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

            return '\0';
        }

        /// <summary>
        /// Determines whether it is successful+unfinished during
        /// the parse period.
        /// </summary>
        /// <returns>Returns true if still resolving.</returns>
        private bool KeepParsing()
        {
            // _isFailed is set on any syntax error and _isEnd once Parse reads past the last
            // character. Either one stops every parse loop.
            return !(_isFailed || _isEnd);
        }
    }
}
