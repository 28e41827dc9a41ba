/*
 * Plays the sword's drop-in. A DOTween sequence snaps the animated child high, slides it down,
 * then lifts it in three short steps, followed by a one-shot shine. Update watches for the sword
 * falling below y -9. It then hides the sword, restores its parent and start position, and sets
 * every reel icon back to white.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UniLinq;
using UnityEngine.Rendering;

public class CamelotSwordAnimator : MonoBehaviour
{
	public ParticleSystem Shine;
	
	public IEnumerator PlayAnimation()
	{
		var playId = ++_playId;
		_cachedParent = gameObject.transform.parent;
		gameObject.SetActive(true);
		_animator.enabled = true;
		Debug.Log("sword animation");
		var seq = DOTween.Sequence();
		// The near-instant first step places the sword at 13.5 before the half-second slide to
		// 1.85, so the whole sequence lasts 0.01+0.5+3/12 = 0.76 seconds.
		seq.Append(_animator.gameObject.transform.DOLocalMoveY(13.5f, .01f));
		seq.Append(_animator.gameObject.transform.DOLocalMoveY(1.85f, .5f));
		seq.Append(_animator.gameObject.transform.DOLocalMoveY(3.7f, 1/12f));
		seq.Append(_animator.gameObject.transform.DOLocalMoveY(4.03f, 1/12f));
		seq.Append(_animator.gameObject.transform.DOLocalMoveY(5.5f, 1/12f));
		seq.Restart();
		// Waiting 1.33 seconds outlasts the 0.76-second tween, so the shine starts only after the
		// sword settles.
		yield return new WaitForSeconds(1.33f);
		if (playId != _playId) yield break;
		Shine.loop = false;
		Shine.gameObject.SetActive(true);
		Shine.Play();
		yield return new WaitForSeconds(1.30f);
		if (playId != _playId) yield break;
		Shine.gameObject.SetActive(false);
		_animator.enabled = false;
	}
	
	private void Awake()
	{
		_animator = transform.Find("sword_anim").GetComponent<Animator>();
		// This is a world position taken once in Awake, and Update puts it back as a world
		// position.
		_startPosition = transform.position;
	}
	
	private void Update()
	{
		
		if (transform.position.y <= -9f)
		{
			gameObject.SetActive(false);
			gameObject.transform.parent = _cachedParent;
			gameObject.transform.position = _startPosition;
			Debug.Log("sword update");
			GraphicsDrawerBase.Instance.ReelDrawers.ToList().ForEach(p => {p.IconDrawers.ToList().ForEach(s => 
			{
				s.GetComponent<SpriteRenderer>().color = Color.white;
			});
			});
			ReverseAnimation();
		}
	}

	public void ReverseAnimation()
	{
		_playId++;
		gameObject.SetActive(false);
	}

	private Animator _animator; 
	private Transform _cachedParent;
	private GameObject _shadowSword;
	private GameObject _regularSword;
	private Vector3 _startPosition;
	private int _playId;
}
