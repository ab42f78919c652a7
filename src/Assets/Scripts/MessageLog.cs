/*
 * Shows a five-line kill feed. MessageKill puts each new line in slot 01 and shifts older lines
 * down a slot, dropping slot 05. Update hides the feed timerShow seconds after the last kill and
 * clears all lines once timerReset seconds pass with no new kill. OnGUI draws the slots with
 * AdvancedLabel while the feed is shown.
 */
using UnityEngine;

[System.Serializable]
public class MessageLog : MonoBehaviour {

	public float xTxt = 10;
	public float yTxt = 10;
	public float espace = 30;
 
	public string mess01 = string.Empty;
	public string mess02 = string.Empty;
	public string mess03 = string.Empty;
	public string mess04 = string.Empty;
	public string mess05 = string.Empty;
 
	public FontStyle fontstyle01 = 0;
	public FontStyle fontstyle02 = 0;
	public FontStyle fontstyle03 = 0;
	public FontStyle fontstyle04 = 0;
	public FontStyle fontstyle05 = 0;
 
	public Color color01;
	public Color color02;
	public Color color03;
	public Color color04;
	public Color color05;
 
	public bool showMess = false;
	public float timerShow = 5;
	public float timer = 0;
 
	public bool resetMess = false;
	public bool reseted = true;
	public float timerReset = 10;
	public float timerR = 0;
 
 
	public virtual void Start () {
 
	}
 
	public virtual void Update () {
		
		if (showMess) {
			// The timer counts up in seconds; at timerShow (5 by default) the feed hides and the
			// timer goes back to zero.
			if (timer < timerShow) {
				timer += Time.deltaTime * 1;
			} else {
				showMess = false;
				timer = 0;
			}
		}
		
		// Once timerR reaches timerReset, a reset is triggered only if a kill has arrived since
		// the last clear.
		if (!resetMess) {
			if (timerR < timerReset) {
				timerR += Time.deltaTime * 1;
			} else {
				if (!reseted)
					resetMess = true;
			}
		}
		
		if (resetMess) {
			Reset();
		}
	}
	public virtual void MessageKill (string team, string killer, string dead, float ks, float ds) {
		
		// Copying from the oldest slot first means each value is read before it is overwritten;
		// the reverse order would fill every slot with mess01.
		mess05 = mess04;
		mess04 = mess03;
		mess03 = mess02;
		mess02 = mess01;
		
		color05 = color04;
		color04 = color03;
		color03 = color02;
		color02 = color01;
		
		fontstyle05 = fontstyle04;
		fontstyle04 = fontstyle03;
		fontstyle03 = fontstyle02;
		fontstyle02 = fontstyle01;
		
		// With ks 3 and ds 1 this builds "B killed by A (3-1)", since whole floats print with no
		// decimals.
		mess01 = dead+" killed by "+killer+" ("+ks+"-"+ds+")";
		// Any team other than "Blue" is shown in red.
		if (team == "Blue")
			color01 = Color.cyan;
		else
			color01 = Color.red;
		
		fontstyle01 = 0;
		
		showMess = true;
		// Clearing reseted and timerR restarts the countdown to clearing the feed.
		reseted = false;
		timerR = 0;
	}
	public virtual void Reset () {
		mess05 = string.Empty;
		mess04 = string.Empty;
		mess03 = string.Empty;
		mess02 = string.Empty;
		mess01 = string.Empty;
		
		resetMess = false;
		reseted = true;
	}
 	
	public virtual void OnGUI () {
		if (showMess) {
			// The oldest line is drawn at the top and the newest at the bottom; with the defaults
			// the rows sit at y 40, 70, 100, 130 and 160.
			AdvancedLabel.Draw(new Rect(xTxt, yTxt+(espace*1), 500, 25), mess05,
			new NewFontSize(15),
			new NewColor(color05),
			new NewFontStyle(fontstyle05));
			
			AdvancedLabel.Draw(new Rect(xTxt, yTxt+(espace*2), 500, 25), mess04,
			new NewFontSize(15),
			new NewColor(color04),
			new NewFontStyle(fontstyle04));
			
			AdvancedLabel.Draw(new Rect(xTxt, yTxt+(espace*3), 500, 25), mess03,
			new NewFontSize(15),
			new NewColor(color03),
			new NewFontStyle(fontstyle03));
			
			AdvancedLabel.Draw(new Rect(xTxt, yTxt+(espace*4), 500, 25), mess02,
			new NewFontSize(15),
			new NewColor(color02),
			new NewFontStyle(fontstyle02));
			
			AdvancedLabel.Draw(new Rect(xTxt, yTxt+(espace*5), 500, 25), mess01,
			new NewFontSize(15),
			new NewColor(color01),
			new NewFontStyle(fontstyle01));
		}
	}
}
