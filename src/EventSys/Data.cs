/*
 * Loads a numbered event script text file into a list of command lines, each a command word plus
 * optional tab-separated parameters, which callers then read by index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EventSys{
	public class Data {

		MyWork w;
		List<Line> lines = new List<Line> ();

		public Data(int scriptFileID){
			w = new MyWork ();
			string[] text = w.loadRText ("Data/EventScripts/" + scriptFileID).Split ('\n');
			List<Line> lines = new List<Line> ();
			for (int i = 0; i < text.Length; i++) {
				// Lines shorter than two characters after trimming are skipped, blank ones
				// included.
				if (text [i].Trim ().Length < 2) {
					continue;
				}
				string[] line = text [i].Trim ().Split ('\t');
				Line l = new Line ();
				l.command = line [0];
				if (line.Length > 1) {
					// A line with no tab keeps para null; otherwise the fields after the command
					// become para in order.
					l.para = new string[line.Length - 1];
					for (int j = 0; j < l.para.Length; j++) {
						l.para [j] = line [j + 1];
					}
				}
				lines.Add (l);
			}
			//make data
			this.lines.Clear();
			this.lines = lines;
		}
		//==========================

		public class Line{
			public string command = "";
			public string[] para;
			public Line(){}
			public Line(string command, string[] para){
				this.command = command;
				this.para = para;
			}
			public string getP(int index){
				return para [index];
			}
			public int getPInt(int index){
				return int.Parse(getP (index));
			}
			public float getPF(int index){
				return float.Parse(getP (index));
			}
			public bool isPIndex(int index){
				if (para != null && index < para.Length) {
					return true;
				}else{
					return false;
				}
			}
		}

		public Line getLine(int index){
			// Any index at or past the end returns null.
			if (index < lines.Count) {
				return lines [index];
			} else {
				return null;
			}
		}

		public void addLine(Line line, int index){
			// Inserts before the given index and shifts later lines down by one.
			lines.Insert (index, line);
		}

		//行数を返す
		public int getCount(){
			return lines.Count;
		}

	}

}
