/*
 * Reads and rewrites app.ini, a Key[.Metadata]=Value settings file in the directory of the
 * executing assembly's first module, using Windows code page 1252. GetValue and readFile first
 * write a default settings file when none exists. GetValue then looks up a single value, while
 * readFile groups each key and its metadata lines into ColumnValue items with ColumnDesc
 * descriptions. storeFile takes such a list back and rewrites the file line by line, keeping
 * comments, metadata and unmatched lines and replacing only the values of plain key lines. It
 * therefore expects the file to exist and the items to follow the file's key order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Utils;

namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Files
{
    public class IniFile
    {
        /// <summary>
        /// Holds only the file name; every method joins it to the assembly directory with a
        /// backslash.
        /// </summary>
        private const string _inifFile = @"app.ini";

        /// <summary>
        /// Compares the text before the first '=' on every line with key, ignoring case but not
        /// surrounding spaces. A later match overwrites an earlier one, and with no match the empty
        /// string is returned. Only the piece between the first and second '=' is returned, so
        /// "A=b=c" yields "b". Comment lines such as "** ComPort_DME=COM9" never match ComPort_DME,
        /// because their key text starts with "**".
        /// </summary>
        public string GetValue(string key)
        {
            string line = string.Empty;
            string result = string.Empty;
            string[] rgsValues;

            string workingDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            try
            {
                // Creating the file before reading means a first call returns the defaults written
                // by createFileIfNotExist instead of failing on a missing file.
                createFileIfNotExist(workingDir + "\\" + _inifFile);
                using (StreamReader streamReader = new StreamReader(workingDir + "\\" + _inifFile, System.Text.Encoding.GetEncoding(1252)))
                {
                    // Peek returns -1 at the end of the stream, which ends the loop.
                    while (streamReader.Peek() >= 0)
                    {
                        line = streamReader.ReadLine();
                        rgsValues = line.Split('=');
                        if (rgsValues[0].ToUpper() == key.ToUpper())
                        {
                            result = rgsValues[1];
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Returns one ColumnValue per distinct key name, in the order the names first appear. The
        /// name is the key text before the first '.', compared case-sensitively, so "Foo" and "foo"
        /// become two items. A line "Foo=bar" sets Value and a line "Foo.visible=false" sets a
        /// description field. Either kind may come first, because the item is created by whichever
        /// line is met first.
        /// </summary>
        public List<ColumnValue> readFile()
        {
            List<ColumnValue> items = new List<ColumnValue>();
            string workingDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            createFileIfNotExist(workingDir + "\\" + _inifFile);
            using (StreamReader streamReader = new StreamReader(workingDir + "\\" + _inifFile, System.Text.Encoding.GetEncoding(1252)))
            {
                while (streamReader.Peek() >= 0)
                {
                    string line = streamReader.ReadLine();
                    string[] rgsValues = line.Split('=');
                    // Skips comment lines, lines with an empty key and lines with no '='.
                    if (!rgsValues[0].StartsWith("**") && rgsValues[0].Trim().Length > 0 && rgsValues.Length > 1)
                    {
                        // Only the first two dot-separated parts are used, so "A.visible.x=1" is
                        // treated as "A.visible".
                        string[] tmp = rgsValues[0].Split('.');
                        ColumnValue item = null;
                        foreach (ColumnValue item2 in items)
                        {
                            if (item2.Name.Equals(tmp[0]))
                            {
                                item = item2;
                                break;
                            }
                        }
                        if (item == null)
                        {
                            //The item doesn't exist. Create it and the description for it.
                            item = new ColumnValue();
                            // These defaults stand until a metadata line for the same name
                            // overrides them. A lone "Foo=bar" therefore gives a visible,
                            // editable, nullable nvarchar column named and labelled Foo.
                            item.Description = new ColumnDesc();
                            item.Description.Visible = true;
                            item.Description.Editable = true;
                            item.Description.AllowNull = true;
                            item.Description.ValidValues = "";
                            item.Description.DataType = SqlCeDataType.nvarcharCE;
                            item.Description.DescShort = tmp[0];
                            item.Description.ColumnName = tmp[0];

                            items.Add(item);
                        }
                        if (tmp.Length > 1)
                        {
                            // The suffix is matched ignoring case. Unknown suffixes are ignored,
                            // and a repeated suffix overwrites the earlier value.
                            switch (tmp[1].ToLower())
                            {
                                case "defaultvalue":
                                    item.Description.DefaultValue = rgsValues[1];
                                    break;
                                case "iseditable":
                                    // Only the exact lowercase text "false" turns the flag off;
                                    // "False", "0" or anything else leaves it true.
                                    item.Description.Editable = rgsValues[1].Equals("false") ? false : true;
                                    break;
                                case "descshort":
                                    item.Description.DescShort = rgsValues[1];
                                    break;
                                case "validvalues":
                                    item.Description.ValidValues = rgsValues[1];
                                    break;
                                case "validvaluesdesc":
                                    item.Description.ValidValuesDesc = rgsValues[1];
                                    break;
                                case "visible":
                                    item.Description.Visible = rgsValues[1].Equals("false") ? false : true;
                                    break;
                                case "description":
                                    item.Description.Description = rgsValues[1];
                                    break;
                                case "numberofdecimals":
                                    item.Description.NumberOfDecimals = Validation.ToInt32(0, rgsValues[1]);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // The value is the text between the first and second '=', so anything
                            // after a second '=' is dropped. A repeated plain key overwrites the
                            // earlier Value.
                            item.Value = rgsValues[1];
                        }
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Rebuilds the file from its original lines, with rowNo as a single cursor shared by all
        /// items. For each item, lines are copied from the cursor up to and including that item's
        /// key line, which is written as key=Value. The last item also copies everything after it
        /// to the end. An item with no key line at or after the cursor writes nothing, and new keys
        /// are never added. Example: lines A=1, B=2, C=3 with items A=5 and C=7 produce A=5, B=2,
        /// C=7.
        /// </summary>
        public void storeFile(List<ColumnValue> items)
        {
            string workingDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

            //Read original file
            StreamReader reader = new StreamReader(workingDir + "\\" + _inifFile, System.Text.Encoding.GetEncoding(1252));
            // The whole file is read and split on '\n' before the writer opens it, because opening
            // the writer truncates the same file. Unlike the readers, this method does not create
            // the file, so a missing file throws here.
            string tmpString = reader.ReadToEnd();
            string[] rowOfKeys = tmpString.Split('\n');
            reader.Close();


            //Write the items which exits in ini file
            StreamWriter writer = new StreamWriter(workingDir + "\\" + _inifFile, false, System.Text.Encoding.GetEncoding(1252));
            writer.AutoFlush = false;
            // The stream is emptied before writing. With an empty items list the loop never runs,
            // so the file is left empty.
            writer.BaseStream.SetLength(0);
            int rowNo = 0;
            foreach (ColumnValue item in items)
            {
                bool foundKey = false;
                // row is "" when the item should be processed and null when it is skipped. The
                // last item always runs, so the rest of the file gets copied. Other items run only
                // when hasKeyRow finds their key at or after the cursor.
                string row = (items.IndexOf(item) == (items.Count - 1) || hasKeyRow(rowOfKeys, rowNo, item.Name)) ? "" : null;
                // Each item's loop ends once its key line is written, except for the last item,
                // whose loop runs until row becomes null at the end of the lines.
                while (row != null && (!foundKey || items.IndexOf(item) == (items.Count - 1 ))) {
                    // Stops at the end of the array, and skips the empty piece after the
                    // final newline.
                    if (rowOfKeys.Length == rowNo || ((rowOfKeys.Length - 1) == rowNo && rowOfKeys[rowNo].Length == 0))
                    {
                        row = null;
                    }
                    else
                    {
                        // Trim strips the '\r' left by CRLF line ends and also any leading and
                        // trailing spaces, so every copied line loses its indentation; WriteLine
                        // adds the line end back.
                        row = rowOfKeys[rowNo++].Trim();
                        string[] keyValue = row.Split('=');
                        // Metadata lines such as "A.visible=false" and comment lines never match,
                        // so only plain key lines get the new value; all other lines are copied as
                        // they are.
                        if (isKeyRow(keyValue, item.Name))
                        {
                            foundKey = true;
                            row = keyValue[0] + "=" + item.Value;
                        }
                        writer.WriteLine(row);
                    }
                }
            }
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// A plain key line has exactly one '=', a non-blank key containing no '.' and not starting
        /// with "**", and a key equal to name case-sensitively and without trimming. A line like
        /// "A=b=c" splits into three parts, so it is never replaced.
        /// </summary>
        private static bool isKeyRow(string[] keyValue, string name)
        {
            return keyValue.Length == 2 && keyValue[0].Trim().Length > 0 && keyValue[0].IndexOf('.') == -1
                && !keyValue[0].StartsWith("**") && keyValue[0].Equals(name);
        }

        /// <summary>
        /// Looks ahead from start to the last line with the same trim and test as the write loop,
        /// so its answer agrees with where that loop will stop.
        /// </summary>
        private static bool hasKeyRow(string[] rows, int start, string name)
        {
            for (int i = start; i < rows.Length; i++)
            {
                if (isKeyRow(rows[i].Trim().Split('='), name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the default settings only when no file exists. An existing file, however
        /// incomplete, is left unchanged, so keys missing from it are not added back.
        /// </summary>
        private void createFileIfNotExist(string fileName)
        {
            // Both lists have the same number of '|'-separated entries and are always written
            // together, as a key's validvalues and validvaluesdesc.
            string speciesOrderValidValues = "11|12|13|14|21|22|23|24|30|41|51|61|71|72|73|74|75|76|81|91|92|93|94|95|96|97";
            string speciesOrderValidValuesDesc = "Pine|Dwarf Mountain Pine|Larch|Oth. Pinus|Spruce|Oth. Picea|Abies|Oth. Conifers|Birch|Aspen|Beech|Oak|Ash|Elm|Lime|Maple|Hornbeam|Wild Cherry|Lodgepole Pine|Alder|Grey Alder|Sycamore|Goat Willow|Rowan|Swedish Whitebeam|Other broadl.";

            if (!File.Exists(fileName))
            {
                // Append mode has no effect here, because this block runs only when the file is
                // absent.
                using (StreamWriter streamWriter = new StreamWriter(fileName, true, System.Text.Encoding.GetEncoding(1252)))
                {
                    streamWriter.WriteLine("** This is the application configuration file for Ivent");
                    streamWriter.WriteLine("**");
                    streamWriter.WriteLine("** Any line beginning with ** is ignored.");
                    streamWriter.WriteLine("** Settings are defined by the following syntax:");
                    streamWriter.WriteLine("** Key[.Metadata]=Value");
                    streamWriter.WriteLine("** Where:");
                    streamWriter.WriteLine("** Key is any defined application key (see below)");
                    streamWriter.WriteLine("** Value is the desired value for that object ");
                    streamWriter.WriteLine("** A Value in the form \"{3,1,2}\" indicates an ordered list ");
                    streamWriter.WriteLine("** Metadata is one of the following:");
                    streamWriter.WriteLine("** defaultvalue    (defaults to empty)");
                    streamWriter.WriteLine("** iseditable      (defaults to true)");
                    streamWriter.WriteLine("** descshort       (defaults to empty)");
                    streamWriter.WriteLine("** validvalues     (defaults to empty)");
                    streamWriter.WriteLine("** validvaluesdesc (defaults to empty)");
                    streamWriter.WriteLine("** visible         (defaults to true)");
                    streamWriter.WriteLine("** description     (defaults to empty)");
                    streamWriter.WriteLine("** NumberOfDecimals(defaults to 0)");
                    streamWriter.WriteLine("**");
                    streamWriter.WriteLine("** Example:");
                    streamWriter.WriteLine("** LongNameForFoo=bar");
                    streamWriter.WriteLine("** LongNameForFoo.iseditable=false");
                    streamWriter.WriteLine("** LongNameForFoo.descrshort=Foo");
                    streamWriter.WriteLine("**");
                    streamWriter.WriteLine("**");
                    streamWriter.WriteLine("**");
                    streamWriter.WriteLine("DatabasePath=\\My Documents\\databases\\");
                    streamWriter.WriteLine("DatabasePath.iseditable=false");
                    streamWriter.WriteLine("ComPort_GPS=COM9");
                    streamWriter.WriteLine("ComPort_Caliper=COM8");
                    streamWriter.WriteLine("");
                    // Lines starting with "**" are skipped by readFile and never match in GetValue
                    // or storeFile, so ComPort_DME and ComPort_HME stay unset and GetValue returns
                    // an empty string for them.
                    streamWriter.WriteLine("** ComPort_DME=COM9");
                    streamWriter.WriteLine("** ComPort_HME=COM8");
                    streamWriter.WriteLine("");
                    streamWriter.WriteLine("** Custom defined order of species");
                    // SpeciesOrder gets the same codes separated by commas and wrapped in braces,
                    // giving {11,12,...,97}, the ordered-list form the header describes.
                    streamWriter.WriteLine("SpeciesOrder={" + speciesOrderValidValues.Replace('|', ',') + "}");
                    streamWriter.WriteLine("SpeciesOrder.validvalues=" + speciesOrderValidValues);
                    streamWriter.WriteLine("SpeciesOrder.validvaluesdesc=" + speciesOrderValidValuesDesc);
                    streamWriter.WriteLine("");
                    streamWriter.WriteLine("PosTexNumberOfValues=3");
                    streamWriter.WriteLine("** PosTexMaxDiff in cm");
                    streamWriter.WriteLine("PosTexMaxDiff=50");
                    streamWriter.WriteLine("** Laser timer interval (ms)");
                    streamWriter.WriteLine("LaserTimerInterval=1000");
                    streamWriter.WriteLine("LaserTimerInterval.validvalues=100-10000");
                    streamWriter.WriteLine("");
                    streamWriter.WriteLine("** Sample tree selection method, 1 is default");
                    streamWriter.WriteLine("SampleTreeSelectionMethod=1");
                    streamWriter.WriteLine("SampleTreeSelectionMethod.validvalues=0|1");
                    streamWriter.WriteLine("SampleTreeSelectionMethod.validvaluesdesc=Random|Systematic");
                    streamWriter.WriteLine("");
                    streamWriter.WriteLine("** Caliper model, DigitechProfessional (0) is default");
                    streamWriter.WriteLine("CaliperModel=0");
                    streamWriter.WriteLine("CaliperModel.validvalues=0|1");
                    streamWriter.WriteLine("CaliperModel.validvaluesdesc=DigitechProfessional|DigitechMantax");
                    streamWriter.WriteLine("");
                    streamWriter.WriteLine("** Caliper code conversion table");
                    // Each CaliperCodeN entry uses the species code list and names as its allowed
                    // values and descriptions.
                    streamWriter.WriteLine("CaliperCode1=11");
                    streamWriter.WriteLine("CaliperCode1.validvalues=" + speciesOrderValidValues);
                    streamWriter.WriteLine("CaliperCode1.validvaluesdesc=" + speciesOrderValidValuesDesc);
                    streamWriter.WriteLine("CaliperCode2=21");
                    streamWriter.WriteLine("CaliperCode2.validvalues=" + speciesOrderValidValues);
                    streamWriter.WriteLine("CaliperCode2.validvaluesdesc=" + speciesOrderValidValuesDesc);
                    streamWriter.WriteLine("CaliperCode3=30");
                    streamWriter.WriteLine("CaliperCode3.validvalues=" + speciesOrderValidValues);
                    streamWriter.WriteLine("CaliperCode3.validvaluesdesc=" + speciesOrderValidValuesDesc);
                    streamWriter.WriteLine("CaliperCode4=41");
                    streamWriter.WriteLine("CaliperCode4.validvalues=" + speciesOrderValidValues);
                    streamWriter.WriteLine("CaliperCode4.validvaluesdesc=" + speciesOrderValidValuesDesc);
                    streamWriter.WriteLine("CaliperCode5=51");
                    streamWriter.WriteLine("CaliperCode5.validvalues=" + speciesOrderValidValues);
                    streamWriter.WriteLine("CaliperCode5.validvaluesdesc=" + speciesOrderValidValuesDesc);
                    streamWriter.WriteLine("CaliperCode6=61");
                    streamWriter.WriteLine("CaliperCode6.validvalues=" + speciesOrderValidValues);
                    streamWriter.WriteLine("CaliperCode6.validvaluesdesc=" + speciesOrderValidValuesDesc);
                    streamWriter.WriteLine("CaliperCode7=97");
                    streamWriter.WriteLine("CaliperCode7.validvalues=" + speciesOrderValidValues);
                    streamWriter.WriteLine("CaliperCode7.validvaluesdesc=" + speciesOrderValidValuesDesc);
                    streamWriter.WriteLine("CaliperCode8=81");
                    streamWriter.WriteLine("CaliperCode8.validvalues=" + speciesOrderValidValues);
                    streamWriter.WriteLine("CaliperCode8.validvaluesdesc=" + speciesOrderValidValuesDesc);
                }
            }
        }
    }
}
