/*
 * Maps the marking XML onto objects for XmlSerializer; start and duration stay strings, which
 * MarkupConverter reads with TimeSpan.Parse and places after today's midnight.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZaltaNor.Models
{
    /// <summary>
    /// The marking file that Hypnogram2Marking writes:
    /// &lt;marking&gt;&lt;mark name="…" start="hh:mm:ss" duration="hh:mm:ss" /&gt;&lt;/marking&gt;.
    /// </summary>
    [XmlRoot("marking")]
    public class MarkingModel
    {
        /// <summary>
        /// The mark elements sit directly under the root, with no wrapping element around the list.
        /// </summary>
        [XmlElement("mark")]
        public List<Mark> Marks { get; set; }

        public class Mark
        {
            [XmlAttribute("name")]
            public string Name { get; set; }

            [XmlAttribute("start")]
            public string Start { get; set; }

            [XmlAttribute("duration")]
            public string Duration { get; set; }
        }
    }
}
