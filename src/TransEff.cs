/*
 * Fades every Image and Text under this object together by multiplying each one's own starting
 * alpha by a shared `alpha` factor between 0 and 1. `Init` records each graphic's starting alpha
 * once. `Update` moves `alpha` every frame in one of three modes and rewrites the colours only
 * when `alpha` has changed. `ApplyOn`, `ApplyOff` and `Apply` set the starting point of a fade and
 * start it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TransEff : MonoBehaviour
{
    /// <summary>
    /// Shared fade factor: 0 is fully transparent and 1 shows each graphic at its recorded alpha.
    /// </summary>
    public float alpha = 1;
	float preAlpha = 255;
	float orgAlpha = 255;
	Image[] sArr;
	Text[] tArr;


    public float OnOffSpeed = 1;

	/// <summary>
	/// Keyed by Image or Text component, holding the alpha it had when first seen. An image
	/// authored at 0.5 shows 0.2 when `alpha` is 0.4.
	/// </summary>
	public Dictionary<Object, float> dic = new Dictionary<Object, float>();

	void Start()
	{
		sArr = transform.gameObject.GetComponentsInChildren<Image>();
		tArr = transform.gameObject.GetComponentsInChildren<Text>();
		preAlpha = alpha;
		Init();
	}

	//실행하는 모든 게임오브젝트 Image,Text 컴포넌트 리스트에 추가
	void Init()
	{
		sArr = transform.gameObject.GetComponentsInChildren<Image>(true);
		tArr = transform.gameObject.GetComponentsInChildren<Text>(true);

		for (int i = 0; i < sArr.Length; i++) {
			// Existing keys are skipped, so a later `Init` never overwrites the stored alpha with
			// an already faded value.
			if ( !dic.ContainsKey(sArr[i])) {
				dic.Add(sArr[i], sArr[i].color.a);
			}
		}

		for (int i = 0; i < tArr.Length; i++) {
			if ( !dic.ContainsKey(tArr[i])) {
				dic.Add(tArr[i], tArr[i].color.a);
			}
		}
	}

	public bool OnOff;
	bool up;
	public bool On;
	public bool Off;
	
	void Update()
	{
		// The `On` fade can step past 1, and this pulls it back on the next frame.
		if ( alpha > 1 ) alpha = 1;

		// `OnOff` takes priority over `On`, and `On` over `Off`. With `OnOffSpeed` 2, one full
		// sweep from 0 to 1 takes 2 seconds.
		if ( OnOff ) 
		{
			if ( up )
			{
				alpha += Time.deltaTime/OnOffSpeed;
				if ( alpha >= 1 ) 
				{
					alpha = 1;
					up = false;
				}
			}
			else if ( !up) 
			{
				alpha -= Time.deltaTime/OnOffSpeed;
				if ( alpha <= 0 ) 
				{
					alpha = 0;
					up = true;
				}
			}
		}
		else if ( On)
		{
			alpha += Time.deltaTime/OnOffSpeed;
			if ( alpha >= 1 ) On = false;
		}
		else if ( Off)
		{
			alpha -= Time.deltaTime/OnOffSpeed;
			if ( alpha <= 0 )  Off = false;
		}
			
		if ( alpha != preAlpha ) 
		{
			foreach (Image img in sArr)
			{
				if ( img != null) img.color = new Color(img.color.r, img.color.g, img.color.b, alpha * dic[img]);
			}
			foreach (Text text in tArr)
			{
				if ( text != null) text.color = new Color(text.color.r, text.color.g, text.color.b, alpha * dic[text]);
			}
			preAlpha = alpha;
		}
	}

    /// <summary>
    /// Snaps everything transparent at once, then fades in over `time` seconds.
    /// </summary>
    public void ApplyOn(float time)
    {
        On = true;
        Apply(0);
        OnOffSpeed = time;
        alpha = 0;
    }

    /// <summary>
    /// Fades in from whatever `alpha` is now, without snapping to 0 first.
    /// </summary>
    public void ApplyOn2(float time)
    {
        On = true;
        OnOffSpeed = time;
    }

    public void ApplyOff(float time)
    {
        Off = true;
        Apply(1);
        OnOffSpeed = time;
        alpha = 1;
    }

    public void Apply(float mAlpha)
	{
        alpha = mAlpha;
		// Runs first so that newly added children have their alpha recorded before `dic` is
		// indexed below.
		Init();
		if ( sArr != null) 
		{
			foreach (Image img in sArr)
			{
				img.color = new Color(img.color.r, img.color.g, img.color.b, mAlpha * dic[img]);
			}
		}
		tArr = transform.gameObject.GetComponentsInChildren<Text>(true);
		if ( tArr != null) 
		{
			foreach (Text text in tArr)
			{
				text.color = new Color(text.color.r, text.color.g, text.color.b, mAlpha * dic[text]);
			}
		}
	}
}
