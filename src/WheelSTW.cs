/*
 * Controls the centre wheel's animated child, a coin particle burst and a power-spin image. Awake
 * creates the coin particles under the centre wheel and hides the child. The rotation methods
 * switch the child and its Animator on and off, and ShowPowerModeOnSpin picks the child's sprite
 * from the power value. ScalePowerModeOnSpin shows the power image with pulsing tweens and hides
 * it two seconds later. Every method assumes the centre wheel's first child has both an Animator
 * and an Image.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class WheelSTW : MonoBehaviour {

	public GameObject centerWheel;
	public UnityEngine.Sprite[] powerValSprite;
	public Image powerSpinImg;
	public bool firstRun;

	public GameObject coinPSPrefab;
	public ParticleSystem coinPS{get;set;}


	private bool prevSpinMode = false;
	private int prevSpinValue;



	private void Awake () {
		firstRun = true;

		coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();//to parent transform,0 local position,0.66 on each axis scale for the new prefabs
		coinPS.gameObject.SetActive(false);
		coinPS.transform.SetParent(centerWheel.transform);
		coinPS.transform.localPosition = new Vector3(0,0,0);
		coinPS.transform.localScale = new Vector3(0.66f,0.66f,0.66f);

        // The child starts hidden with its Animator off, so nothing plays until
        // StartCenterWheelRotation runs.
        centerWheel.transform.GetChild(0).GetComponent<Animator>().enabled = false;
		centerWheel.transform.GetChild (0).gameObject.SetActive(false);


	}
		
	public void StartCenterWheelRotation(string clip){
		firstRun = false;

		centerWheel.transform.GetChild (0).gameObject.SetActive(true);

        Animator centerWheelImgAnim = centerWheel.transform.GetChild (0).GetComponent<Animator> ();
		centerWheelImgAnim.enabled = true;
		// A transition time of zero switches straight to the named clip without blending.
		centerWheelImgAnim.CrossFade (clip, 0f);
	}
	public void StopCenterWheelRotation(string clip){
	
        Animator centerWheelImgAnim = centerWheel.transform.GetChild (0).GetComponent<Animator> ();
		centerWheelImgAnim.enabled = false;
		centerWheel.transform.GetChild (0).gameObject.SetActive(false);
	}
		
	public void Reset(){
		
	}
	public void ShowPowerModeBeforeSpin(int powerSpinValue , bool powerSpinMode){}

	public void ThrowCoins(){
		coinPS.gameObject.SetActive(true);
		coinPS.Play();
		AudioManager.Instance.PlayEffects (Effects.COIN_ANIMATION);
	}
	public void CancelTweens(){
	}
	public void ShowPowerModeAfterSpin(int powerSpinValue , bool powerSpinMode){			
	}
	public void ShowPowerModeOnReset(int powerSpinValue , bool powerSpinMode){
		// Hiding the particles here means the next ThrowCoins turns them on again from an inactive
		// state.
		coinPS.gameObject.SetActive(false);
	}
    public void ShowPowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
    {
        Image centerWheelImg = centerWheel.transform.GetChild(0).GetComponent<Image>();
        centerWheelImg.GetComponent<Animator>().enabled = false;
        centerWheelImg.transform.localPosition = new Vector3(0, 0, 0);
        centerWheelImg.transform.localScale = new Vector3(1, 1, 1);
        centerWheelImg.color = new Color(255, 255, 255, 255);
        if (!powerSpinMode)
        {
            centerWheelImg.sprite = powerValSprite[0];
            UnityEngine.Debug.Log(powerSpinValue + " onSpin");
        }
        else
        {
            UnityEngine.Debug.Log("OnSpin " + powerSpinValue);

            // Power values count from one into powerValSprite, and 0 and 1 both map to index 0.
            // For example, a value of 3 selects powerValSprite[2].
            centerWheelImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue-1];
            centerWheelImg.color = new Color(centerWheelImg.color.r, centerWheelImg.color.g, centerWheelImg.color.b, 255);
        }
    }
	public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode){
        powerSpinImg.sprite = powerValSprite[powerSpinValue==0?0:powerSpinValue-1];		
		centerWheel.transform.GetChild (0).gameObject.SetActive(false);
		powerSpinImg.gameObject.SetActive(true);

		Animator centerWheelImgAnim = centerWheel.transform.GetChild (0).GetComponent<Animator> ();
		centerWheelImgAnim.StopPlayback();
		// Cancelling first keeps tweens from an earlier call from stacking on the same targets.
		LeanTween.cancel (powerSpinImg.GetComponent <RectTransform>());
		LeanTween.cancel (UIManager.Instance.GetResultTxt().gameObject);
		// Scaling to zero in ping-pong with int.MaxValue loops makes the result text pulse until
		// something cancels it.
		LeanTween.scale (UIManager.Instance.GetResultTxt().gameObject,new Vector3(0f,0f,0f),1f).setLoopPingPong(int.MaxValue);
		LeanTween.alpha (powerSpinImg.GetComponent <RectTransform>(),1f,1f).setLoopPingPong(int.MaxValue);
		// Invoke finds the method by its string name, so this must match disAblepowerSpin exactly.
		// Renaming that method stops the image from being hidden.
		Invoke ("disAblepowerSpin", 2f);



	}
	void disAblepowerSpin(){
		powerSpinImg.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
	}

}
