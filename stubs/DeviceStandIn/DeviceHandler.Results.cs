// Part of the device stand-in (see Program.cs): a reading cycle on a served image. The decoder
// tools of the running job read the codes in their working regions (decode, DeviceHandler.Codes.cs);
// what they read is the results document (ResultsSchema.xsd, read in DeviceHandler.AutolearnResults.cs)
// and counts in the statistics.
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using NetworkServer.Thrift;
using ZXing;
using Image = NetworkServer.Thrift.Image;

namespace DeviceStandIn
{
    public partial class DeviceHandler
    {
        /// <summary>
        /// The statistics (statkey values of the statistics table) a cycle counts in.
        /// </summary>
        private const int STATISTIC_GOOD_READ = 1;
        private const int STATISTIC_NO_READ = 2;
        private const int STATISTIC_PHASES = 5;

        /// <summary>
        /// A decoder tool, by the element of its setup parameters: its kind (setupparameter<kind>decoder),
        /// the result element it answers with, the symbologies (ZXing's format names: the stand-in loads ZXing only to decode,
        /// so no lambda nor static field of DeviceHandler names a ZXing type) in the order of its searchingsymbology / foundsymbology values, and the grades
        /// of its result (which the stand-in leaves empty: it does not grade).
        /// </summary>
        private class Decoder
        {
            public string Kind;
            public string Result;
            public string[] Symbologies;
            public string[] Grades;
        }

        private static readonly Dictionary<string, Decoder> DECODERS = new Dictionary<string, Decoder>
        {
            {
                "setupparameter1ddecoder", new Decoder
                {
                    Kind = "1d",
                    Result = "toolresult1ddecoder",
                    Symbologies = new[] { "CODE_128", "CODE_39", "EAN_13", "ITF" },
                    Grades = new[] { "foundoverallgrade", "founddecode", "foundsymbolcontrast", "foundmodulation", "foundminimumreflectance",
                        "founddecodability", "foundmeanedgecontrast", "founddefects" }
                }
            },
            {
                "setupparameter2ddecoder", new Decoder
                {
                    Kind = "2d",
                    Result = "toolresult2ddecoder",
                    Symbologies = new[] { "DATA_MATRIX", "QR_CODE", "AZTEC" },
                    Grades = new[] { "foundoverallgrade", "founddecode", "foundsymbolcontrast", "foundaxialnonuniformity", "foundunusederrorcorrection",
                        "foundprintgrowth", "foundfixedpatterndamage", "foundgridnonuniformity", "foundmodulation", "foundminimumreflectance" }
                }
            }
        };

        /// <summary>
        /// One reading cycle on the image: its results document (sent as UTF-8 XML) and a good read
        /// or a no read in the statistics.
        /// </summary>
        private ResultResponse cycle(Image image, ResultRequest request, int attIndex)
        {
            var watch = Stopwatch.StartNew();
            if (image == null)
            {
                return new ResultResponse { ReturnType = ReturnType.Failure };
            }
            Image scaled = scale(image, request.ScalingFactor);
            XElement results = read(image, attIndex);
            countReading(results.Elements("toolresult").Any());
            return new ResultResponse
            {
                ReturnType = ReturnType.OK,
                AttIndex = attIndex,
                PhaseId = 0,
                ImagesResult = new List<Image> { scaled },
                Result = Encoding.UTF8.GetBytes(results.ToString(SaveOptions.DisableFormatting)),
                ImageFocusLine = request.FocusLine < 0 ? null : line(image, request.FocusLine),
                ScalingFactor = request.ScalingFactor,
                ImagePpi = _ppi,
                Fov = fov(image),
                ProcessingTimeMs = (int)watch.ElapsedMilliseconds
            };
        }

        /// <summary>
        /// Where the code lies (the box of the points the decoder found, in the pixels of the tool's
        /// region, whose top-left corner in the image is origin), its orientation, its content
        /// (less the characters XML cannot carry, such as a GS1 group separator) and symbology, and
        /// how long the tool took.
        /// </summary>
        private static XElement toolResult(Decoder decoder, Result code, int symbology, long decodingTimeMs, Point origin)
        {
            RectangleF box = bounds(code) ?? RectangleF.Empty;
            box.Offset(-origin.X, -origin.Y);
            float left = box.Left, right = box.Right, top = box.Top, bottom = box.Bottom;
            object orientation;
            var item = new XElement(decoder.Result,
                new XElement("foundposition",
                    location("center", (left + right) / 2, (top + bottom) / 2),
                    location("corner_1", left, top), location("corner_2", right, top),
                    location("corner_3", right, bottom), location("corner_4", left, bottom)),
                param("angle", code.ResultMetadata != null && code.ResultMetadata.TryGetValue(ResultMetadataType.ORIENTATION, out orientation) ? orientation : 0),
                param("pixelperelement", 0), param("modulesize", 0),
                param("numberofcharacters", code.Text.Length),
                param("decodingtime", decodingTimeMs),
                param("symbolsize", ""),
                param("foundcodecontent", new string(code.Text.Where(XmlConvert.IsXmlChar).ToArray())));
            item.Add(decoder.Grades.Select(grade => param(grade, "")));
            item.Add(param("foundsymbology", symbology));
            return item;
        }

        private static XElement location(string name, double x, double y)
        {
            return new XElement(name, param("x", x), param("y", y));
        }

        private static XElement param(string name, object value)
        {
            return new XElement(name, new XElement("value", value));
        }

        private static int number(XmlNode node, string path)
        {
            XmlNode value = node.SelectSingleNode(path);
            int number;
            return value != null && int.TryParse(value.InnerText, out number) ? number : 0;
        }

        /// <summary>
        /// A good read or a no read, and a phase, in the statistics table held (else the one the
        /// device came with), which is then kept in the data folder; the percentages follow the
        /// phases.
        /// </summary>
        private void countReading(bool goodRead)
        {
            XmlDocument table = counters(STATISTICS_FILE);
            if (table == null)
            {
                return;
            }
            XmlElement counted = statistic(table, goodRead ? STATISTIC_GOOD_READ : STATISTIC_NO_READ);
            XmlElement phases = statistic(table, STATISTIC_PHASES);
            foreach (string[] values in new[] { new[] { "absolutevalue", "percentagevalue" }, new[] { "windowabsolutevalue", "windowpercentage" } })
            {
                increment(counted, values[0]);
                increment(phases, values[0]);
                double total = statisticValue(phases, values[0]);
                foreach (XmlElement entry in table.SelectNodes("//singlestatisticentry"))
                {
                    XmlNode percentage = entry.SelectSingleNode(values[1] + "/value");
                    if (percentage != null && total > 0)
                    {
                        percentage.InnerText = (statisticValue(entry, values[0]) * 100 / total).ToString("0.0", CultureInfo.InvariantCulture);
                    }
                }
            }
            File.WriteAllBytes(Path.Combine(_dataFolder, STATISTICS_FILE), save(table));
        }

        /// <summary>
        /// The values of the statistic; a table without it gets it, at 0.
        /// </summary>
        private static XmlElement statistic(XmlDocument table, int key)
        {
            var values = table.SelectSingleNode("/*/statisticentry[statkey/value='" + key + "']/singlestatisticentry") as XmlElement;
            if (values == null)
            {
                XmlElement entry = table.CreateElement("statisticentry");
                entry.InnerXml = "<statkey><value>" + key + "</value></statkey><singlestatisticentry><absolutevalue><uintvalue><value>0</value></uintvalue></absolutevalue>"
                    + "<percentagevalue><value>0.0</value></percentagevalue></singlestatisticentry>";
                table.DocumentElement.AppendChild(entry);
                values = (XmlElement)entry.LastChild;
            }
            return values;
        }

        /// <summary>
        /// Every counter of the table goes back to 0 (its value, where the counter holds one);
        /// the table is then kept in the data folder.
        /// </summary>
        private bool reset(string file, string[] counterNames)
        {
            XmlDocument table = counters(file);
            if (table == null)
            {
                return true;
            }
            foreach (XmlElement counter in table.SelectNodes("//*").Cast<XmlElement>().Where(e => counterNames.Contains(e.LocalName)).ToList())
            {
                (counter.SelectSingleNode("value") ?? counter).InnerText = "0";
            }
            File.WriteAllBytes(Path.Combine(_dataFolder, file), save(table));
            return true;
        }

        private static void increment(XmlElement values, string name)
        {
            XmlNode value = values.SelectSingleNode(name + "/*/value");
            if (value != null)
            {
                value.InnerText = (statisticValue(values, name) + 1).ToString(CultureInfo.InvariantCulture);
            }
        }

        private static double statisticValue(XmlElement values, string name)
        {
            XmlNode value = values.SelectSingleNode(name + "/*/value");
            double number;
            return value != null && double.TryParse(value.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
        }
    }
}
