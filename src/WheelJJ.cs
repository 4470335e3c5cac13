using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The centre of the card wheel: it animates while the two card wheels spin, shows the power value
/// and throws coins on a big win. Written beside WheelSTW, not derived from it, because
/// WheelSTW.ScalePowerModeOnSpin pulses UIManager.GetResultTxt(), which JJ1 does not have.
/// </summary>
public class WheelJJ : MonoBehaviour {

	public GameObject centerWheel;
	public UnityEngine.Sprite[] powerValSprite;
	public Image powerSpinImg;

	public GameObject coinPSPrefab;
	public ParticleSystem coinPS{get;set;}

	private void Awake () {
		// The coin particle system is parented under centerWheel and centred on it.
		coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
		coinPS.gameObject.SetActive(false);
		coinPS.transform.SetParent(centerWheel.transform);
		coinPS.transform.localPosition = new Vector3(0,0,0);
		coinPS.transform.localScale = new Vector3(1f,1f,1f);

		powerSpinImg.gameObject.SetActive(false);
	}

	public void StartCenterWheelRotation(string clip){
		Animator centerWheelAnim = centerWheel.GetComponent<Animator> ();
		centerWheelAnim.enabled = true;
		centerWheelAnim.CrossFade (clip, 0f);
	}

	/// <summary>
	/// The centre does not stop dead: it goes over to clip, its idle animation.
	/// </summary>
	public void StopCenterWheelRotation(string clip){
		centerWheel.GetComponent<Animator> ().CrossFade (clip, 0f);
	}

	/// <summary>
	/// A player who joins during a power round sees its value at once.
	/// </summary>
	public void ShowPowerModeBeforeSpin(int powerSpinValue , bool powerSpinMode){
		if (powerSpinMode) {
			powerSpinImg.sprite = PowerSprite (powerSpinValue);
			powerSpinImg.gameObject.SetActive(true);
		} else {
			powerSpinImg.gameObject.SetActive(false);
		}
	}

	public void ThrowCoins(){
		coinPS.gameObject.SetActive(true);
		coinPS.Play();
		AudioManager.Instance.PlayEffects (Effects.COIN_ANIMATION);
	}

	public void CancelTweens(){
		LeanTween.cancel (powerSpinImg.GetComponent <RectTransform>());
	}

	public void ShowPowerModeAfterSpin(int powerSpinValue , bool powerSpinMode){
	}

	public void ShowPowerModeOnReset(int powerSpinValue , bool powerSpinMode){
		coinPS.gameObject.SetActive(false);
		powerSpinImg.gameObject.SetActive(false);
	}

	/// <summary>
	/// In a power round the value pulses on the wheel for 2 seconds; a plain round shows nothing,
	/// as the history shows no badge for it.
	/// </summary>
	public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode){
		if (!powerSpinMode)
			return;

		powerSpinImg.sprite = PowerSprite (powerSpinValue);
		powerSpinImg.gameObject.SetActive(true);
		LeanTween.cancel (powerSpinImg.GetComponent <RectTransform>());
		LeanTween.alpha (powerSpinImg.GetComponent <RectTransform>(),1f,1f).setLoopPingPong(int.MaxValue);
		Invoke ("disAblepowerSpin", 2f);
	}

	// Values from 1 upward pick sprite value-1, as in the history badge; 0 picks the first.
	UnityEngine.Sprite PowerSprite(int powerSpinValue){
		return powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
	}

	void disAblepowerSpin(){
		LeanTween.cancel (powerSpinImg.GetComponent <RectTransform>());
		powerSpinImg.gameObject.SetActive(false);
	}
}
