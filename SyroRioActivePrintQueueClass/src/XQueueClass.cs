/*
 * Holds a list of print queue items and stores them to and from an XML document. Each item keeps a
 * file path, a display name, print settings and its file content in a memory stream; the content
 * travels through XML as a base64 attribute. Items are built only through the static
 * GenerateQueueItem factories, which the AddQueueItem overloads and the loader call. Saving writes
 * enums as integers via EnumConversions and loading parses them back, so both sides must use the
 * same numbers. A missing file or any failure while loading yields an empty queue.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace SyroRio.ActivePrint.QueueClass
{
	public class XQueueClass
	{

		#region ENUMERATIONS
		public enum PrintQuality
		{
			Unsupported=0,
			Draft=1,
			Normal=2,
			High=3,
			Maximum=4
		}
		public enum PaperOrientation
		{
			Unsupported=0,
			Portrait=1,
			Landscape=2
		}
		public enum ColorType
		{
			Unsupported=0,
			Color=1,
			BlackAndWhite=2
		}
		#endregion

		#region INNER_CLASSES
		/// <summary>
		/// Maps the enums to and from the integer text stored in XML attributes. Parse methods
		/// throw on non-numeric text through Int32.Parse; a number outside the known range, such as
		/// "7", falls to Unsupported.
		/// </summary>
		internal class EnumConversions
		{
			public static XQueueClass.ColorType ColorTypeParse(string val)
			{
				switch(Int32.Parse(val))
				{
					case 0: return ColorType.Unsupported;
					case 1: return ColorType.Color;
					case 2: return ColorType.BlackAndWhite;
					default: return ColorType.Unsupported;
				}
			}
			/// <summary>
			/// Returns the enum's declared number, so ColorType.BlackAndWhite is written as 2 and
			/// ColorTypeParse("2") reads it back.
			/// </summary>
			public static int ColorTypeToInt32(XQueueClass.ColorType val)
			{
				switch(val)
				{
					case ColorType.Unsupported: return 0;
					case ColorType.Color: return 1;
					case ColorType.BlackAndWhite: return 2;
					default: return 0;
				}
			}
			public static XQueueClass.PrintQuality PrintQualityParse(string val)
			{
				switch(Int32.Parse(val))
				{
					case 0: return PrintQuality.Unsupported;
					case 1: return PrintQuality.Draft;
					case 2: return PrintQuality.Normal;
					case 3: return PrintQuality.High;
					case 4: return PrintQuality.Maximum;
					default: return PrintQuality.Unsupported;
				}
			}
			public static int PrintQualityToInt32(XQueueClass.PrintQuality val)
			{
				switch(val)
				{
					case PrintQuality.Unsupported: return 0;
					case PrintQuality.Draft: return 1;
					case PrintQuality.Normal: return 2;
					case PrintQuality.High: return 3;
					case PrintQuality.Maximum: return 4;
					default: return 0;
				}
			}
			public static XQueueClass.PaperOrientation PaperOrientationParse(string val)
			{
				switch(Int32.Parse(val))
				{
				case 0: return PaperOrientation.Unsupported;
				case 1: return PaperOrientation.Portrait;
				case 2: return PaperOrientation.Landscape;
				default: return PaperOrientation.Unsupported;
				}
			}
			public static int PaperOrientationToInt32(XQueueClass.PaperOrientation val)
			{
				switch(val)
				{
					case PaperOrientation.Unsupported: return 0;
					case PaperOrientation.Portrait: return 1;
					case PaperOrientation.Landscape: return 2;
					default: return 0;
				}
			}
		}

		public class QueueItem
		{
			#region CONSTRUCTORS
			/// <summary>
			/// Private so instances come only from the GenerateQueueItem factories.
			/// </summary>
			private QueueItem()
			{
			}
			#endregion

			#region STATIC_COSNTRUCTORS
			/// <summary>
			/// Reads the whole file into memory; the display name becomes the file name alone, so a
			/// path ending in \docs\a.pdf shows as a.pdf.
			/// </summary>
			public static XQueueClass.QueueItem GenerateQueueItem(string filepath)
			{
				FileStream fs=new FileStream(filepath,FileMode.Open,FileAccess.Read);
				byte[] buffer=new byte[fs.Length];
				fs.Read(buffer,0,buffer.Length);
				fs.Close();
				return GenerateQueueItem(filepath,buffer);
			}
			public static XQueueClass.QueueItem GenerateQueueItem(string filepath, byte[] data)
			{
				return GenerateQueueItem(filepath,System.IO.Path.GetFileName(filepath),data);
			}
			/// <summary>
			/// Sets the same defaults as the field initializers: one copy, color, portrait, normal
			/// quality, printer 0. The bytes are written into the item's own stream by the Buffer
			/// setter.
			/// </summary>
			public static XQueueClass.QueueItem GenerateQueueItem(string filepath, string displayname, byte[] data)
			{
				XQueueClass.QueueItem qi=new QueueItem();
				qi.FilePath=filepath;
				qi.DisplayName=displayname;
				qi.Copies=1;
				qi.ColorType=ColorType.Color;
				qi.PaperOrientation=PaperOrientation.Portrait;
				qi.PrintQuality=PrintQuality.Normal;
				qi.PrinterID=0;
				qi.Buffer=data;

				return qi;
			}
			public static XQueueClass.QueueItem GenerateQueueItem(string filepath, string base64data)
			{
				return GenerateQueueItem(filepath,System.IO.Path.GetFileName(filepath),base64data);
			}
			/// <summary>
			/// Decodes base64data at once through Base64Buffer, so invalid base64 throws
			/// FormatException here.
			/// </summary>
			public static XQueueClass.QueueItem GenerateQueueItem(string filepath, string displayname, string base64data)
			{
				XQueueClass.QueueItem qi=new QueueItem();
				qi.FilePath=filepath;
				qi.DisplayName=displayname;
				qi.Copies=1;
				qi.ColorType=ColorType.Color;
				qi.PaperOrientation=PaperOrientation.Portrait;
				qi.PrintQuality=PrintQuality.Normal;
				qi.PrinterID=0;
				qi.Base64Buffer=base64data;

				return qi;
			}
			#endregion

			#region PROPERTIES
			public string FilePath
			{
				get
				{
					return file.ToString();
				}
				// The empty case appends because StringBuilder.Replace throws when the old value
				// is empty; otherwise the whole current text is replaced, so "a.pdf" set to
				// "b.pdf" yields "b.pdf".
				set
				{
					if(file.Length==0)
						file.Append(value);
					else
						file.Replace(file.ToString(),value);
				}
			}
			public string DisplayName
			{
				get
				{
					return displayname.ToString();
				}
				set
				{
					if(displayname.Length==0)
						displayname.Append(value);
					else
						displayname.Replace(displayname.ToString(),value);
				}
			}
			public XQueueClass.PrintQuality PrintQuality
			{
				get
				{
					return printqual;
				}
				set
				{
					printqual=value;
				}
			}
			public XQueueClass.PaperOrientation PaperOrientation
			{
				get
				{
					return orientation;
				}
				set
				{
					orientation=value;
				}
			}
			public XQueueClass.ColorType ColorType
			{
				get
				{
					return color;
				}
				set
				{
					color=value;
				}
			}
			public int Copies
			{
				get
				{
					return copies;
				}
				set
				{
					copies=value;
				}
			}
			public int PrinterID
			{
				get
				{
					return printerid;
				}
				set
				{
					printerid=value;
				}
			}
			public byte[] Buffer
			{
				// Rewinds first because the setter's Write leaves the position at the end, then
				// returns a new array each call, so changing it does not alter the item.
				get
				{
					this.buffer.Seek(0,SeekOrigin.Begin);
					byte[] buffer=new byte[this.buffer.Length];
					this.buffer.Read(buffer,0,buffer.Length);
					return buffer;
				}
				set
				{
					// Truncating drops old bytes: storing 4 bytes after 10 leaves a length of 4,
					// not 10.
					buffer.Seek(0,SeekOrigin.Begin);
					buffer.SetLength(0);
					buffer.Write(value,0,value.Length);
				}
			}
			public string Base64Buffer
			{
				get
				{
					byte[] buffer=Buffer;
					return System.Convert.ToBase64String(buffer,0,buffer.Length);
				}
				set
				{
					Buffer=System.Convert.FromBase64String(value);
				}
			}
			#endregion

			#region INT_FIELDS
			private int printerid=0;
			private StringBuilder file=new StringBuilder();
			private StringBuilder displayname=new StringBuilder();
			/// <summary>
			/// Holds the file content; Buffer and Base64Buffer both read and write it.
			/// </summary>
			private MemoryStream buffer=new MemoryStream();
			private XQueueClass.PrintQuality printqual = XQueueClass.PrintQuality.Normal;
			private XQueueClass.PaperOrientation orientation = XQueueClass.PaperOrientation.Portrait;
			private XQueueClass.ColorType color=XQueueClass.ColorType.Color;
			private int copies=1;
			#endregion
		}
		#endregion

		#region CONSTRUCTORS
		public XQueueClass()
		{
		}
		#endregion

		#region METHODS
		public void AddQueueItem(XQueueClass.QueueItem qi)
		{
			QueueItems.Add(qi);
		}
		public void AddQueueItem(string DisplayName, string FullPath, byte[] buffer)
		{
			QueueItems.Add(XQueueClass.QueueItem.GenerateQueueItem(FullPath,DisplayName,buffer));
		}
		/// <summary>
		/// Rewinds to the start, so the stream's current position does not matter; the stream must
		/// support Length and Seek.
		/// </summary>
		public void AddQueueItem(string DisplayName, string FullPath, System.IO.Stream stream)
		{
			byte[] buffer=new byte[stream.Length];
			stream.Seek(0,System.IO.SeekOrigin.Begin);
			stream.Read(buffer,0,buffer.Length);
			AddQueueItem(DisplayName,FullPath,buffer);
		}
		public void AddQueueItem(string FullPath, byte[] buffer)
		{
			QueueItems.Add(XQueueClass.QueueItem.GenerateQueueItem(FullPath,buffer));
		}
		public void AddQueueItem(string FullPath, System.IO.Stream stream)
		{
			byte[] buffer=new byte[stream.Length];
			stream.Seek(0,System.IO.SeekOrigin.Begin);
			stream.Read(buffer,0,buffer.Length);
			AddQueueItem(FullPath,buffer);
		}
		#endregion

		#region STATIC_METHODS
		/// <summary>
		/// OpenOrCreate alone would keep any old tail when the new document is shorter, so the
		/// length is reset before writing; finally closes the file even if writing fails.
		/// </summary>
		public static  void SaveQueueClass(XQueueClass queue,string filepath)
		{
			byte[] buffer=SaveQueueClass(queue);
			FileStream fs=new FileStream(filepath,FileMode.OpenOrCreate,FileAccess.ReadWrite);
			try
			{
				fs.SetLength(0);
				fs.Write(buffer,0,buffer.Length);
				fs.Flush();
			}
			finally
			{
				fs.Close();
			}
		}
		/// <summary>
		/// Produces UTF-8 XML: a declaration, a root XQueueClass element declaring the xsd and xsi
		/// prefixes, and one QueueItem element per item on its own line indented two spaces, with
		/// every setting as an attribute and the content as base64.
		/// </summary>
		public static byte[] SaveQueueClass(XQueueClass queue)
		{
			MemoryStream ms=new MemoryStream();
			XmlTextWriter xwriter=new XmlTextWriter(ms,System.Text.Encoding.UTF8);
			xwriter.WriteStartDocument();
			xwriter.WriteWhitespace(EnvironmentEx.NewLine);
			xwriter.WriteStartElement("XQueueClass");
			xwriter.WriteAttributeString("xmlns","xsd",null,"http://www.w3.org/2001/XMLSchema");
			xwriter.WriteAttributeString("xmlns","xsi",null,"http://www.w3.org/2001/XMLSchema-instance");

			int count=queue.QueueItems.Count;
			for(int i=0;i<count;i++)
			{
				XQueueClass.QueueItem qi=(XQueueClass.QueueItem)queue.QueueItems[i];
				xwriter.WriteWhitespace(EnvironmentEx.NewLine+"  ");
				xwriter.WriteStartElement("QueueItem");
				xwriter.WriteAttributeString("FilePath",qi.FilePath);
				xwriter.WriteAttributeString("DisplayName",qi.DisplayName);
				xwriter.WriteAttributeString("ColorType",EnumConversions.ColorTypeToInt32(qi.ColorType).ToString());
				xwriter.WriteAttributeString("Copies",qi.Copies.ToString());
				xwriter.WriteAttributeString("PaperOrientation",EnumConversions.PaperOrientationToInt32(qi.PaperOrientation).ToString());
				xwriter.WriteAttributeString("PrintQuality",EnumConversions.PrintQualityToInt32(qi.PrintQuality).ToString());
				xwriter.WriteAttributeString("PrinterID",qi.PrinterID.ToString());
				xwriter.WriteAttributeString("buffer",qi.Base64Buffer);
				xwriter.WriteEndElement();
			}
			xwriter.WriteWhitespace(EnvironmentEx.NewLine);
			xwriter.WriteEndDocument();
			// Flush pushes buffered output into ms before ToArray copies it out.
			xwriter.Flush();
			byte[] buffer=ms.ToArray();
			xwriter.Close();
			return buffer;
		}
		public static  XQueueClass LoadQueueClass(string filepath)
		{
			// A missing file gives an empty queue instead of an exception.
			if(File.Exists(filepath))
			{
				FileStream fs=new FileStream(filepath,FileMode.Open,FileAccess.Read);
				byte[] buffer=new byte [fs.Length];
				fs.Read(buffer,0,buffer.Length);
				fs.Close();
				return LoadQueueClass(buffer);
			}
			else
			{
				return new XQueueClass();
			}
		}
		public static  XQueueClass LoadQueueClass(byte[] data)
		{
			try
			{
				MemoryStream xfile=new MemoryStream(data);
				XmlTextReader xreader=new XmlTextReader(xfile);
				// A null resolver means no external DTDs or entities are fetched while reading.
				xreader.XmlResolver=null;
				XQueueClass queue=new XQueueClass();

				while(xreader.Read())
				{
					#region READ_BUFFER

					// Matches QueueItem elements at any depth; other nodes are skipped. A missing
					// buffer, Copies or PrinterID attribute makes the base64 decode or Int32.Parse
					// throw, which ends the whole load in the catch.
					if(xreader.NodeType==XmlNodeType.Element && xreader.Name=="QueueItem")
					{
						XQueueClass.QueueItem qi=XQueueClass.QueueItem.GenerateQueueItem(xreader.GetAttribute("FilePath"),xreader.GetAttribute("DisplayName"),xreader.GetAttribute("buffer"));
						qi.ColorType=EnumConversions.ColorTypeParse(xreader.GetAttribute("ColorType"));
						qi.Copies=Int32.Parse(xreader.GetAttribute("Copies"));
						qi.PaperOrientation=EnumConversions.PaperOrientationParse(xreader.GetAttribute("PaperOrientation"));
						qi.PrintQuality=EnumConversions.PrintQualityParse(xreader.GetAttribute("PrintQuality"));
						qi.PrinterID=Int32.Parse(xreader.GetAttribute("PrinterID"));
						queue.QueueItems.Add(qi);
					}

					#endregion
				}

				xreader.Close();

				return queue;
			}
			catch(Exception ex)
			{
				ex.ToString();
				return new XQueueClass();
			}
		}
		#endregion

		#region COLLECTION
		/// <summary>
		/// Holds QueueItem objects; ArrayList is untyped, so readers cast each entry.
		/// </summary>
		private ArrayList collection=new ArrayList();
		public ArrayList QueueItems
		{
			get
			{
				return collection;
			}
			// Copies value's entries into the existing list rather than replacing it, so
			// references obtained from the getter see the new contents; a null value throws after
			// the list is already cleared.
			set
			{
				collection.Clear();
				collection.AddRange(value);
			}
		}
		#endregion
	}
}
