/*
 * Reads a config file of tab-separated key and value lines into a Hashtable. On any error it
 * prints the stack trace and returns null.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
namespace GraphLib{
	public class ParseConfigFileCommand : Command{

		string filename;

		public ParseConfigFileCommand(string filename){
			this.filename = filename;
		}

		public Hashtable execute()
		{
			try{
				FileStream fileStream = File.Open(filename,FileMode.Open,FileAccess.Read);
				StreamReader configReader = new StreamReader(fileStream);

				Hashtable hashtable = new Hashtable();
				
				string line;
				while ((line=configReader.ReadLine()) != null){
					string[] splitedLine = Regex.Split(line,"\t+");
					if (splitedLine != null && splitedLine.Length >= 2){
						// Keys are case-sensitive, a later duplicate overwrites an earlier one,
						// and fields after the second are ignored.
						hashtable[splitedLine[0]] = splitedLine[1];
					}
				}
				configReader.Close();
				fileStream.Close();
				return hashtable;

			}catch(Exception e){
				Console.WriteLine(e.StackTrace);
				return null;
			}
		}
	}
}
