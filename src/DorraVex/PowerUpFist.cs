/*
 * PowerUpFist spawns two fists under the player's fire point every interval seconds while the
 * effect runs. Each FistMovement stays parked until it finds the nearest enemy not already claimed
 * by another fist. It then detaches, steers toward that enemy each frame, and on arrival destroys
 * itself and deals its power to the enemy's EnemyValue. Claims live in one static list shared by
 * all fists, and EndEffect clears that list. A moving fist whose target vanishes retargets, or
 * heads for the object named Top when no enemy is free.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
	public class FistMovement : MonoBehaviour
	{
		[SerializeField]
		private float speed = 5;
		[SerializeField]
		private float distanceThreshold = 0.5f;
		[SerializeField]
		private float _volume = 0.8f;
		[SerializeField]
		private EnemyList _aliveEnemies;
		[SerializeField]
		private GameObject _model;
		[SerializeField]
		private AudioClip _fireAudioClip;
		[SerializeField]
		private AudioClip _hitedAudioClip;

		/// <summary>
		/// Static and shared by every fist: holds the enemies already claimed as targets, so
		/// FindNearestTraget skips them. An entry leaves on a hit, once its enemy is destroyed, or
		/// when the effect ends.
		/// </summary>
		private static List<GameObject> _currentTargetList = new List<GameObject>();
		private Transform _target;
		private State _state;

		/// <summary>
		/// Also static: the first fist's Start looks up the object named Top once, and every fist
		/// reuses it as its fallback target.
		/// </summary>
		private static Transform _topTransform;
		private float _idleRuntime;
		private int _power;

		enum State
		{
			WaitTarget,
			Moving,
			Explode
		}
		
		void Awake()
		{
			_model.SetActive(false);
		}

		void Start()
		{
			if (_topTransform == null)
			{
				var topObj = GameObject.Find("Top");
				if (topObj != null)
				{
					_topTransform = topObj.transform;
				}
				else
				{
					Debug.LogWarning("top game object == null");
				}
			}
			LevelStats currentLevel = SessionStats.instance.currentLevel;
			// Example: 4 bullets per second and fire power 3 give 4 × 3 × 0.25 = 3. Values of 1
			// and 1 give 0.25, which is cast to 0 and then raised to the minimum of 1.
			_power = (int)(currentLevel.bulletsPerSecond * currentLevel.firePower * 0.25f);
			_power = Mathf.Max(_power, 1);
		}

        // Update is called once per frame
        void Update()
        {
            // Only a moving fist retargets here. One whose enemy was destroyed, or that is heading
            // for Top, searches every frame for a free enemy and falls back to Top when none is
            // found.
            if(_target == null || _target == _topTransform)
            {
	            if (_state == State.Moving)
	            {
		            FindNearestTraget();
		            if (_target == null)
		            {
			            _target = _topTransform;
		            }
	            }
            }
            
            switch (_state)
            {
            	case State.WaitTarget:
					FindNearestTraget();
            		break;
            	case State.Moving:
            		Move();
            		break;
            }
        }

        private void FindNearestTraget()
        {
	        var target = default(Transform);
	        var minDistance = 10000f;
	        _target = null;
	        _currentTargetList.RemoveAll(x => x == null);
	        
	        foreach (var enemy in _aliveEnemies.Items)
	        {
		        var trans = enemy.transform;
		        if(_currentTargetList.Contains(trans.gameObject))
		        {
			        continue;
		        }
		        var pos = trans.position;
		        pos.y = 0;
		        var distance = Vector3.Distance(pos, transform.position);
		        if (distance < minDistance)
		        {
			        minDistance = distance;
			        target = trans;
		        }
		        
	        }

	        if (target != null)
	        {
		        _state = State.Moving;
		        _target = target;
		        _currentTargetList.Add(_target.gameObject);
		        _model.SetActive(true);
		        // Detaches from the fire point so the fist flies in world space instead of
		        // following the player.
		        transform.SetParent(null);
		        UnitySingleton<AudioController>.instance.PlayAudio(_fireAudioClip, _volume);
	        }
        }

        void Move()
        {
	        var targetPos = _target.position;
	        var pos = transform.position;
	        targetPos.z = 0;
	        pos.z = 0;
	        if (Vector3.Distance(targetPos, pos) < distanceThreshold)
	        {
		        _state = State.Explode;
		        // Destroy takes effect at the end of the frame, so the sound, the hit and the
		        // lines below still run during this frame.
		        Destroy(gameObject);

		        UnitySingleton<AudioController>.instance.PlayAudio(_hitedAudioClip, _volume);
		        
		        if (_target == _topTransform)
		        { 
					return;
		        }
		        
		        _currentTargetList.Remove(_target.gameObject);
		        _target.GetComponentInParent<EnemyValue>().OnHit(_power);
	        }
	        
	        var direction = (targetPos - pos).normalized;
	        // Vector3.Angle gives degrees, so dividing by 90 makes 0.1 equal 9°. Beyond that the
	        // fist turns 20% of the way per frame; within it, the fist snaps to the direction.
	        var angle  = Vector3.Angle(transform.up, direction) / 90;
	        if (angle > 0.1f || angle < -0.1f)
	        {
		        transform.up = Vector3.Slerp(transform.up, direction, 0.2f).normalized;
	        }
	        else
	        {
		        transform.up = Vector3.Slerp(transform.up, direction, 1f).normalized;
	        }

	        transform.position += transform.up * speed * Time.deltaTime;
        }

		public static void CleanUpCurrentTarget()
		{
			_currentTargetList.Clear();
		}
	}

	public class PowerUpFist : PowerUp
	{
		/// <summary>
		/// Every fist spawned by this effect. Fists destroyed on arrival become Unity nulls here,
		/// and OnDestroy skips them.
		/// </summary>
		private List<GameObject> _list = new List<GameObject>();
		
		[SerializeField] 
		private GameObject fistPrefab;
		[SerializeField]
		private float interval = 1f;
		
		private float _timer;
		private Transform _firePoint;

		public override PowerUpType GetPowerUpType()
		{
			return PowerUpType.Fist;
		}

		public override void StartEffect(GameObject player)
		{
			base.StartEffect(player);
			SessionStats.instance.fist = true;

			PlayerCharacter character = player.GetComponent<PlayerCharacter>();
			_firePoint = character.firePoint;

			_timer = Time.time;
		}

		public override void EndEffect(GameObject player)
		{
			SessionStats.instance.fist = false;
			FistMovement.CleanUpCurrentTarget();
		}

		public override void Tick()
		{
			base.Tick();

			if (_timer <= Time.time)
			{
				_timer = Time.time + interval;
				// Two fists per interval, placed 0.1 above and below the fire point; the second is
				// mirrored by an x scale of -1 and given a different z rotation.
				_list.Add(spawnOneFist(_firePoint, new Vector3(0, 0.1f, 0), Vector3.one, new Vector3(0, -90, -60)));
				_list.Add(spawnOneFist(_firePoint, new Vector3(0, -0.1f, 0), new Vector3(-1, 1, 1),new Vector3(0, -90, -120)));
			}
		}

		private GameObject spawnOneFist(Transform parent, Vector3 pos, Vector3 scale, Vector3 angle)
		{
			var fist = Instantiate(fistPrefab);
			fist.transform.SetParent(parent, false);
			fist.transform.localPosition = pos;
			fist.transform.localEulerAngles = angle;
			fist.transform.localScale = scale;
			return fist;
		}
		
		private void OnDestroy()
		{
			foreach (var fist in _list)
			{
				if (fist != null)
				{
					Destroy(fist);
				}
			}
			
			_list.Clear();
		}
	}
}
