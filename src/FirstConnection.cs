using System;
using System.Linq;
using System.Xml.Linq;

namespace TCPListener
{
    /// <summary>
    /// The analyzer's saved state in info.xml: analyzer-wide values are attributes of the root,
    /// each measurement point is a "point" element with its number. Every call loads the file and
    /// every save writes it back, so the state lasts between runs.
    /// </summary>
    public class FirstConnection
    {
        public int readAttributeValue(string name)
        {
            return Int32.Parse(XDocument.Load(Constants.PathToAnalyzerInfo).Root.Attribute(name).Value);
        }

        public string readAttributeValue(string name, int point)
        {
            return FindPoint(XDocument.Load(Constants.PathToAnalyzerInfo), point).Attribute(name).Value;
        }

        /// <summary>
        /// An analyzer-wide setting, kept as the hex text of its payload.
        /// </summary>
        public string readSettingValue(string name)
        {
            return XDocument.Load(Constants.PathToAnalyzerInfo).Root.Attribute(name).Value;
        }

        public void saveSettingValue(string name, string value)
        {
            XDocument document = XDocument.Load(Constants.PathToAnalyzerInfo);
            document.Root.SetAttributeValue(name, value);
            document.Save(Constants.PathToAnalyzerInfo);
        }

        public void saveAttributeValue(string name, int point, string value)
        {
            XDocument document = XDocument.Load(Constants.PathToAnalyzerInfo);
            FindPoint(document, point).SetAttributeValue(name, value);
            document.Save(Constants.PathToAnalyzerInfo);
        }

        public void saveActualMeasurementPoint(int point)
        {
            this.saveSettingValue("actualMeasurementPoint", point.ToString());
        }

        public int savePin(string pin)
        {
            this.saveSettingValue("pin", pin);
            return Constants.CorrectCommand;
        }

        public int checkKeylock(string code)
        {
            if (this.readSettingValue("pin") == code)
            {
                return Constants.CorrectCommand;
            }
            return Constants.WrongBlockCode;
        }

        public void SaveDaylightSavingTime(string value)
        {
            this.saveSettingValue("daylightSavingTime", value);
        }

        private XElement FindPoint(XDocument document, int point)
        {
            return document.Root.Elements("point").First(p => (int)p.Attribute("number") == point);
        }
    }
}
