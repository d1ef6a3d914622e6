/*
 * Share starts a coroutine that chooses share text and a link by Main.Language. Japanese gets
 * localized text, and any other value falls back to English. The coroutine then passes both, with
 * no image path, to the share plugin.
 */
using System.Collections;
using System.Collections.Generic;
using SocialConnector;
using UnityEngine;
using UnityEngine.UI;


public class ShareController : MonoBehaviour
{
	public void Share()
	{
		StartCoroutine(_Share());
	}

	public IEnumerator _Share()
	{
		Debug.Log( "SHARE BUTTON" );
		string _textBody = "Kiss Me? It's a romantic ball puzzle game. #KissMe #Puzzle #Game ";
		string _textURL = "www.puzzle-maker.example/KissMe";
		switch(Main.Language){
		case "Japanese":
			_textBody = "キスミーを一緒にプレイしましょう！オリジナルステージも作れるよ！ #KissMe #キスミー ";
			_textURL = "www.puzzle-maker.example/jp/kissme";
			break;
		}
		string _texImagepath = string.Empty;
		SocialConnector.SocialConnector.Share( _textBody, _textURL, _texImagepath );
		yield return null;
	}
}
