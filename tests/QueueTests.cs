/*
 * Checks that XQueueClass round-trips its queue items through bytes and through a file, and that
 * broken or missing input loads as an empty queue. Items come from a file path, a stream and a
 * Base64 string. Every item's fields are read back after LoadQueueClass.
 */
using System;
using System.IO;
using System.Text;
using SyroRio.ActivePrint.QueueClass;
using Xunit;

namespace Tests
{
	public class QueueTests
	{
		/// <summary>
		/// Casts an entry of QueueItems to QueueItem so the tests can read its properties.
		/// </summary>
		static XQueueClass.QueueItem Item(XQueueClass queue,int i)
		{
			return (XQueueClass.QueueItem)queue.QueueItems[i];
		}

		[Fact]
		public void QueueBuiltFromFileStreamAndBase64RoundTripsThroughBytes()
		{
			string file=Path.GetTempFileName();
			File.WriteAllBytes(file,new byte[]{1,2,3,4});
			XQueueClass queue=new XQueueClass();
			queue.AddQueueItem(XQueueClass.QueueItem.GenerateQueueItem(file));
			MemoryStream stream=new MemoryStream(new byte[]{9,8,7});
			// The stream is left at position 2, yet the assertions below expect all three bytes
			// back, so adding from a stream is expected to read from its start.
			stream.Position=2;
			queue.AddQueueItem("From stream",@"C:\docs\s.pdf",stream);
			XQueueClass.QueueItem b64=XQueueClass.QueueItem.GenerateQueueItem(@"C:\docs\b.pdf","B",Convert.ToBase64String(new byte[]{5,6}));
			b64.Copies=3;
			b64.ColorType=XQueueClass.ColorType.BlackAndWhite;
			b64.PaperOrientation=XQueueClass.PaperOrientation.Landscape;
			b64.PrintQuality=XQueueClass.PrintQuality.Maximum;
			b64.PrinterID=7;
			queue.AddQueueItem(b64);

			// Saving to a byte array and loading from it keeps this round trip off the disk.
			XQueueClass loaded=XQueueClass.LoadQueueClass(XQueueClass.SaveQueueClass(queue));

			Assert.Equal(3,loaded.QueueItems.Count);
			Assert.Equal(file,Item(loaded,0).FilePath);
			Assert.Equal(Path.GetFileName(file),Item(loaded,0).DisplayName);
			Assert.Equal(new byte[]{1,2,3,4},Item(loaded,0).Buffer);
			Assert.Equal("From stream",Item(loaded,1).DisplayName);
			Assert.Equal(@"C:\docs\s.pdf",Item(loaded,1).FilePath);
			Assert.Equal(new byte[]{9,8,7},Item(loaded,1).Buffer);
			// No ColorType was set on this item, so Color is the expected default.
			Assert.Equal(XQueueClass.ColorType.Color,Item(loaded,1).ColorType);
			XQueueClass.QueueItem qi=Item(loaded,2);
			Assert.Equal("B",qi.DisplayName);
			Assert.Equal(new byte[]{5,6},qi.Buffer);
			Assert.Equal(3,qi.Copies);
			Assert.Equal(XQueueClass.ColorType.BlackAndWhite,qi.ColorType);
			Assert.Equal(XQueueClass.PaperOrientation.Landscape,qi.PaperOrientation);
			Assert.Equal(XQueueClass.PrintQuality.Maximum,qi.PrintQuality);
			Assert.Equal(7,qi.PrinterID);
		}

		[Fact]
		public void SaveToFileReplacesLongerFileAndMissingFileLoadsEmpty()
		{
			string path=Path.GetTempFileName();
			// The file is filled with 100000 characters, far longer than the saved queue, so
			// leftover tail bytes would keep the load below from parsing to one item.
			File.WriteAllText(path,new string('x',100000));
			XQueueClass queue=new XQueueClass();
			queue.AddQueueItem(@"C:\docs\a.pdf",new byte[]{1});

			XQueueClass.SaveQueueClass(queue,path);

			XQueueClass loaded=XQueueClass.LoadQueueClass(path);
			Assert.Single(loaded.QueueItems);
			Assert.Equal(@"C:\docs\a.pdf",Item(loaded,0).FilePath);
			// A path that does not exist is expected to load as an empty queue rather than throw.
			Assert.Empty(XQueueClass.LoadQueueClass(path+".missing").QueueItems);
		}

		/// <summary>
		/// A valid one-item queue; its PaperOrientation of 9 is a number the test below expects to
		/// map to Unsupported.
		/// </summary>
		const string Good="<XQueueClass><QueueItem FilePath=\"p\" DisplayName=\"d\" ColorType=\"1\" Copies=\"1\" PaperOrientation=\"9\" PrintQuality=\"1\" PrinterID=\"0\" buffer=\"\" /></XQueueClass>";

		/// <summary>
		/// The cases cut off the closing tags, drop the buffer attribute, or make Copies
		/// non-numeric; each must load as an empty queue.
		/// </summary>
		[Theory]
		[InlineData(" /></XQueueClass>","")]
		[InlineData(" buffer=\"\"","")]
		[InlineData("Copies=\"1\"","Copies=\"one\"")]
		public void LoadOfBrokenQueueGivesEmptyQueue(string part,string replacement)
		{
			byte[] broken=Encoding.UTF8.GetBytes(Good.Replace(part,replacement));
			Assert.Empty(XQueueClass.LoadQueueClass(broken).QueueItems);
		}

		[Fact]
		public void LoadMapsOutOfRangeEnumNumberToUnsupported()
		{
			XQueueClass loaded=XQueueClass.LoadQueueClass(Encoding.UTF8.GetBytes(Good));
			Assert.Equal(XQueueClass.PaperOrientation.Unsupported,Item(loaded,0).PaperOrientation);
			// PrintQuality 1 is expected to read back as Draft.
			Assert.Equal(XQueueClass.PrintQuality.Draft,Item(loaded,0).PrintQuality);
		}
	}
}
