using System;
using SyroRio.ActivePrint.QueueClass;

namespace QueueExample
{
	/// <summary>
	/// QueueExample.exe QUEUEFILE [FILE...]: loads the queue, adds each FILE, saves it back and lists
	/// every item in it.
	/// </summary>
	public class Program
	{
		static void Main(string[] args)
		{
			if(args.Length==0)
			{
				Console.Error.WriteLine("usage: QueueExample.exe QUEUEFILE [FILE...]");
				Environment.Exit(1);
			}
			XQueueClass queue=XQueueClass.LoadQueueClass(args[0]);
			for(int i=1;i<args.Length;i++)
				queue.AddQueueItem(XQueueClass.QueueItem.GenerateQueueItem(args[i]));
			XQueueClass.SaveQueueClass(queue,args[0]);

			foreach(XQueueClass.QueueItem qi in queue.QueueItems)
				Console.WriteLine("{0}\t{1}\tcopies={2}\tcolor={3}\torientation={4}\tquality={5}\tprinter={6}\tbytes={7}",
					qi.DisplayName,qi.FilePath,qi.Copies,qi.ColorType,qi.PaperOrientation,qi.PrintQuality,qi.PrinterID,qi.Buffer.Length);
		}
	}
}
