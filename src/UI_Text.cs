/*
 * Shows parsed dialogue text in a label, either typed out a character at a time or all at once.
 * TextRebuild first turns each tag of a TextParameter into label markup or wait codes.
 * TextLineSplit then cuts the result at newlines, and TextScroll types each line, reading wait
 * tags to change the delay. text_completed is false while typing, and setting it true makes the
 * running TextScroll stop at its next character. TextSkipShow stops the coroutine and puts the
 * whole text, without wait tags, in the label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class UI_Text : MonoBehaviour
{
	public UILabel text_labels;
	/// <summary>
	/// Seconds waited after each shown character when no wait tag is in effect.
	/// </summary>
	private float default_wait = 0.01f;
	/// <summary>
	/// True when no typing is running; TextScroll also reads it as a stop signal.
	/// </summary>
	public bool text_completed = true;
	public TextEvent now_event {
		get;
		set;
	}
	/// <summary>
	/// The TextScroll run for the current line, kept so later calls can stop it.
	/// </summary>
	public IEnumerator coroutine {
		get;
		set;
	}
    /// <summary>
    /// 文字をスクロールさせて表示する
    /// </summary>
    /// <param name="label">対象となるテキストオブジェクト</param>
    /// <param name="text_event">パースされた文章</param>
    /// <param name="text_num">現在のテキストの番号</param>
    public IEnumerator TextScrollShow(UILabel label, TextEvent text_event, int text_num)
	{
		string rebuild_text = TextRebuild(text_event.parameters[text_num]);

		List<string> temp_text = TextLineSplit(rebuild_text);
		
		label.text = string.Empty;
		text_completed = false;
		
		// Stops a line still being typed from an earlier call, so its TextScroll does not keep
		// adding characters to this label.
		if (coroutine != null) {
			StopCoroutine(coroutine);
		}
		
		for (int i = 0; i < temp_text.Count; i++) {
			coroutine = TextScroll(label, temp_text[i]);
			// Each line is awaited before the next starts, and a newline goes between lines but
			// not after the last one.
			yield return StartCoroutine(coroutine);
			if (i != temp_text.Count - 1) {
				label.text += "\n";
			}
		}
		
		text_completed = true;
	}
	/// <summary>
	/// スキップ時の文章表示
	/// </summary>
	/// <param name="label">対象となるテキストオブジェクト</param>
	/// <param name="text_event">パースされた文章</param>
	/// <param name="text_num">現在のテキストの番号</param>
	public void TextSkipShow(UILabel label, TextEvent text_event, int text_num)
	{
		// skip=true leaves wait tags out, so the label gets only color markup and the text appears
		// at once.
		string rebuild_text = TextRebuild(text_event.parameters[text_num], true);

		label.text = string.Empty;
		text_completed = false;
		
		// Stops the current line's TextScroll before the label is overwritten, so it cannot append
		// characters afterwards.
		StopCoroutine(coroutine);
		
		label.text = rebuild_text;

		text_completed = true;
	}
	public void StopScroll() {
		// Stops only the current line's typing; text_completed stays false.
		StopCoroutine(coroutine);
	}
	
	/// <summary>
	/// タグが含まれているか
	/// </summary>
	/// <param name="param">テキストパラメータ</param>
	public List<string> GetGimmicTag(TextParameter param)
	{
		List<string> gimmic_tags = new List<string>();
		for (int i = 0; i < param.tags.Count; i++) {
			// Codes containing [ are turned into markup by TextRebuild; the rest are returned in
			// tag order for the caller to handle.
			if (!param.tags[i].tag_code.Contains("[")) {
				gimmic_tags.Add(param.tags[i].tag_code);
			}
		}
		return gimmic_tags;
	}
	/// <summary>
	/// テキストにタグを入れ込む
	/// </summary>
	/// <param name="param">テキストパラメータ</param>
	private string TextRebuild(TextParameter param, bool skip = false)
	{
		string org_text = param.text;
		string target_temp = string.Empty;
		string replace_temp = string.Empty;

		List<string> rep_target = new List<string>();
		List<string> target_list = new List<string>();

		for (int i = 0; i < param.tags.Count; i++) {

			// A target is split at its first /. The part before is the word to wrap, the part
			// after is the span of text to find, and the word is wrapped inside that span. Without
			// a /, both are the whole target.
			if (param.tags[i].target.Contains("/")) {
				int spritNum = param.tags[i].target.IndexOf("/");
				target_temp = param.tags[i].target.Substring(0, spritNum);
				replace_temp = param.tags[i].target.Substring(spritNum + 1);
			} else {
				target_temp = param.tags[i].target;
				replace_temp = param.tags[i].target;
			}
			
			// A code containing [w wraps the word as code, word, [/w], which TextScroll reads as a
			// change of delay.
			if (param.tags[i].tag_code.Contains("[w")) {
				if(!skip) {
					string replace_text = target_temp.Insert(0, param.tags[i].tag_code);
					replace_text = replace_text.Insert(replace_text.Length, "[/w]");
					target_list.Add(replace_temp);
					rep_target.Add(replace_temp.Replace(target_temp, replace_text));
				}
			} else if (param.tags[i].tag_code.Contains("[")) {
				// Other bracket codes become [c] plus code, word, [-][/c]. Example: target red/a
				// red cap with code [ff0000] turns every "a red cap" in the text into "a
				// [c][ff0000]red[-][/c] cap".
				string replace_text = target_temp.Insert(0, "[c]" + param.tags[i].tag_code);
				replace_text = replace_text.Insert(replace_text.Length, "[-][/c]");

				target_list.Add(replace_temp);
				rep_target.Add(replace_temp.Replace(target_temp, replace_text));
			}
		}
		for (int i = 0; i < rep_target.Count; i++) {
			if(rep_target.Count != 0) {
				// Replacements run in tag order on the already changed text, and string.Replace
				// changes every occurrence of the span.
				org_text = org_text.Replace(target_list[i], rep_target[i]);
			}
		}

		return org_text;
	}

	/// <summary>
	/// 改行で文章分割
	/// </summary>
	/// <param name="sprit_text">トリムしたいテキスト</param>
	private List<string> TextLineSplit(string sprit_text)
	{
		List<string> split_text = new List<string>();
		// Empty lines are kept: two newlines in a row give an empty entry. Text with no newline
		// gives one entry, and a trailing newline gives a last empty entry.
		while (sprit_text.IndexOf("\n") != -1) {
			int spritNum = sprit_text.IndexOf("\n");
			split_text.Add(sprit_text.Substring(0, spritNum));
			sprit_text = sprit_text.Remove(0, spritNum + 1);
		}
		//それ以上改行されていない文章は配列の数だけ追加
		split_text.Add(sprit_text.Substring(0, sprit_text.Length));
		return split_text;
	}
	/// <summary>
	/// ちょっとずつ表示
	/// </summary>
	/// <param name="label">対象となるテキストオブジェクト</param>
	/// <param name="scroll_text">文章</param>
	private IEnumerator TextScroll(UILabel label, string scroll_text)
	{
		// The delay restarts at default_wait for each line, so a wait tag left open does not carry
		// into the next line.
		float wait_time = default_wait;
		for (int i = 0; i < scroll_text.Length; i++) {
			if (!text_completed) {
				// A "[" with a "]" after it starts a tag, and the index skips past the whole tag; a
				// lone "[" is shown as a letter.
				if (scroll_text[i] == '[' && scroll_text.IndexOf(']', i) != -1) {
					string tag_check = scroll_text.Remove(0, i);
					string tag_temp = tag_check.Substring(0, tag_check.IndexOf("]") + 1);
					// Together with the loop's i++, this moves i to the character after the ].
					i += tag_temp.Length - 1; //文字数が表示されないようにするために
					
					if (tag_temp.Contains("[w")) {
						Regex re = new Regex(@"[^0-9.]");
						// Keeps only digits and dots, so [w0.1] yields 0.1. If parsing fails, as
						// for [w], TryParse sets wait_time to 0 and characters then appear with no
						// delay.
						float.TryParse(re.Replace(tag_temp, string.Empty), out wait_time); //文字列を実数のみに変換
					} else if (tag_temp.Contains("[/w")) {
						wait_time = default_wait;
					} else {
						// Markup such as [c] or [-] goes into the label whole and with no wait, so
						// it never shows as letters.
						label.text += tag_temp; //色などのコード文だけ表示
					}
				} else {
					label.text += scroll_text[i];
					// Only visible characters wait, so tags cost no time.
					yield return new WaitForSeconds(wait_time);
				}
			} else {
				// text_completed set true from outside stops typing here and leaves the rest of
				// the line unshown.
				break; //送り機能
			}
		}
	}
}
