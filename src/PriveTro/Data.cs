/*
 * Stores and reads text values by 1-based line number in a plain text file. Save rewrites the
 * whole file with one line replaced. When the file is missing, it first writes 20 "N/A" lines,
 * then calls itself again to make the edit.
 */
using UnityEngine;
using System.IO;

namespace PriveTro{
public class Data 
{

 


public Data()
{

}

public static void Save (string filePath, string saveData, int lineIndex)
{
if (File.Exists(filePath))
		{
			string[] output = File.ReadAllLines(filePath);
			using (StreamWriter outStream = new StreamWriter(filePath))
			{	for (int i = 1; i <= output.Length; i++)
					{
						// A lineIndex below 1 or above the line count matches no line, so the file
						// is rewritten unchanged.
						if (i == lineIndex)
							{
								outStream.WriteLine(saveData);	
							}
						else
							{
								outStream.WriteLine(output[i-1]);
							}
					}
				Debug.Log("Save successfull!");
			}
		}
		else
		{
			using (StreamWriter outStream = new StreamWriter(filePath))
		
			{	for (int i = 0; i < 20; i++)
					{
						outStream.WriteLine("N/A");
					}
			}
			Save(filePath,saveData, lineIndex);

		}
}





public static string LoadString(string filePath, int lineIndex)
{
string line = string.Empty;
string[] lines = File.ReadAllLines(filePath);
using (StreamReader r = new StreamReader(filePath))
	{
	for (int i = 1; i <= lines.Length; i++)
		{
			if (i == lineIndex)
				{
					line = lines[i-1];
				}
		}
	}
return (line);
}


public static string[] LoadStringArray(string filePath)
{
return File.ReadAllLines(filePath);
}




public static float LoadFloat(string filePath, int lineIndex)
{
string line = string.Empty;
string[] lines = File.ReadAllLines(filePath);
using (StreamReader r = new StreamReader(filePath))
	{
	for (int i = 1; i <= lines.Length; i++)
		{
			if (i == lineIndex)
				{
					line = lines[i-1];
				}
		}
	}
// float.Parse throws if the line holds no number. That includes an "N/A" placeholder and the empty
// string left by an out-of-range index.
return float.Parse(line);
}
}
}
