/*
 * Cuts its sprite into a pass-by-pass grid of physics pieces at Awake and lets callers scatter,
 * freeze or reassemble them. Perform drops fully transparent cells and gives each remaining cell a
 * kinematic body and a circle collider under rootParts, recording its start position and rotation.
 * WakeUP and AddForce push the pieces, Sleep freezes them, and Rebuild eases them back toward
 * their start pose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Slice : MonoBehaviour {
	public int pass;

	public int renderOrder = 1;

	public RigidbodyConstraints2D constraints;

	public float enableKinematicAfter;

	public bool disableRootSprite = true;

	public const int pixelPerUnit = 100;

	private List<Rigidbody2D> rigidParts = new List<Rigidbody2D>();

	public Transform rootParts;

	private SpriteRenderer[] parts;
	
	private SpriteRenderer spriteRenderer;

	private Sprite[] spriteParts;

	private Vector3[] startPos;

	private Vector3[] startRot;

	private bool isRebuild;

	/// <summary>
	/// Moves every piece 5 × deltaTime of the way toward its start position, about 8% per frame at
	/// 60 fps, and sets isRebuild, after which Update repeats the position step on every frame.
	/// Rotation eases only on calls that pass true.
	/// </summary>
	public void Rebuild(bool rotation = false){
		Debug.Log("REBUILD");
		this.isRebuild = true;
		for (int i = 0; i < startPos.Length; i++) {
			if (parts[i] == null) continue;
			parts[i].transform.localPosition = Vector2.Lerp(parts[i].transform.localPosition, startPos[i], Time.deltaTime * 5f);
		}

		if(rotation){
			for (int i = 0; i < startPos.Length; i++) {
				if (parts[i] == null) continue;
				parts[i].transform.eulerAngles = Vector3.Lerp(parts[i].transform.eulerAngles, startRot[i], Time.deltaTime * 5f);
			}
		}
	}

	private void Update(){
		if (this.isRebuild){
			this.Rebuild();
		}
		
		return;
	}

	private void Awake(){
		spriteRenderer = GetComponent<SpriteRenderer>();
		Perform(pass);
	}

	/// <summary>
	/// Hands every piece to physics with the configured constraints, adding an optional random
	/// force. After enableKinematicAfter seconds each piece turns kinematic again and its collider
	/// becomes a trigger.
	/// </summary>
	public void WakeUP(Vector2 xForceRange, Vector2 yForceRange, bool withForce){
		for (int i = 0; i < rigidParts.Count; i++){
			rigidParts[i].isKinematic = false;
			rigidParts[i].constraints = constraints;
			if (withForce){
				rigidParts[i].AddForce(new Vector2(Random.Range(xForceRange.x, xForceRange.y), Random.Range(yForceRange.x, yForceRange.y)));
			}
			StartCoroutine(DisableParts(rigidParts[i], enableKinematicAfter));
		}
	}

	private IEnumerator DisableParts(Rigidbody2D rigidbody, float after){
		yield return new WaitForSeconds(after);
		rigidbody.isKinematic = true;
		rigidbody.GetComponent<Collider2D>().isTrigger = true;
	}

	public void Sleep(){
		for (int i = 0; i < rigidParts.Count; i++){
			rigidParts[i].isKinematic = true;
		}
	}

	public void AddForce(Vector2 xForceRange, Vector2 yForceRange){
		for (int i = 0; i < rigidParts.Count; i++){
			rigidParts[i].AddForce(new Vector2(Random.Range(xForceRange.x, xForceRange.y), Random.Range(yForceRange.x, yForceRange.y)));
		}
	}

	private void Perform(int level){
		// A grid of level cells per side gives level² cells, so pass 3 yields 9.
		int blocks = (int) Mathf.Pow(level, 2f);

		parts = new SpriteRenderer[blocks];
		spriteParts = new Sprite[blocks];

		startPos = new Vector3[blocks];
		startRot = new Vector3[blocks];

		for (int i = 0; i < blocks; i++){
			spriteParts[i] = spriteRenderer.sprite;
		}
		
		int x = 0;
		int y = 0;

		for (int i = 0; i < blocks; i++){
			float width = spriteParts[i].bounds.size.x * Slice.pixelPerUnit;
			float height = spriteParts[i].bounds.size.y * Slice.pixelPerUnit;
			Texture2D texture = spriteParts[i].texture;
			Rect rect;
			
			// Cells are walked row by row: every level-th index resets x to 0 and moves y up one
			// row.
			if(i % level == 0 && i != 0){
				x = 0;
				y++;
			}
			
			float sliceOffsetX = 0.0f;
			float sliceOffsetY = 0.0f;

			// For example, a 3 × 2 unit sprite measures 300 × 200 pixels here, so level 3 gives
			// cells of 100 × 66.7 pixels; i = 4 sits at x 1, y 1, so its rect starts at (100,
			// 66.7).
			float sliceTargetX = (sliceOffsetX) + width / level * x;
			float sliceTargetY = (sliceOffsetY) + height / level * y;
			
			rect = new Rect(sliceTargetX, 
			                sliceTargetY, 
			                width / level, 
			                height / level);
			x++;

			Sprite sprite = Sprite.Create(texture, rect, Vector2.zero);
			sprite.name = "part " + i;

			// The pixels are summed only to test transparency, and Texture2D.GetPixels needs a
			// readable texture.
			Texture2D partTex = TextureFromSprite(sprite);
			Color[] colors = partTex.GetPixels();
			Color colorSum = new Color();
			for (int j = 0; j < colors.Length; j++) {
				colorSum += colors[j];
			}
			// Only a temporary copy is destroyed; when TextureFromSprite returned the source
			// texture itself, that texture is kept.
			if (partTex != texture) Destroy(partTex);

			// Fully transparent cells get no object or body and leave null entries in parts, which
			// Rebuild skips.
			if (colorSum.a == 0.0f) {
				// Skip fully transparent parts.
				continue;
			}

			GameObject slicePart = new GameObject("part" + i);

			parts[i] = slicePart.AddComponent<SpriteRenderer>();
			parts[i].sprite = sprite;

			parts[i].sortingOrder = renderOrder;

			Rigidbody2D rigidbody = slicePart.AddComponent<Rigidbody2D>();
			rigidbody.isKinematic = true;
			rigidParts.Add(rigidbody);

			CircleCollider2D collider = slicePart.AddComponent<CircleCollider2D>();
			// A 3-unit-wide sprite cut 3 ways gets a radius of 3 / 4 / 3 = 0.25.
			float size = spriteParts[i].bounds.size.x / 4f;
			collider.radius = (size / level);

			slicePart.transform.parent = rootParts;

			// x has already advanced, so each piece sits one cell width right of its cell's left
			// edge; the rootParts offset below subtracts that extra cell.
			slicePart.transform.localPosition = new Vector3(spriteParts[i].bounds.size.x / level * x, 
			                                                spriteParts[i].bounds.size.y / level * y,
			                                                slicePart.transform.position.z);
			slicePart.transform.localScale *= this.gameObject.transform.localScale.x;
			startPos[i] = slicePart.transform.localPosition;
			startRot[i] = slicePart.transform.eulerAngles;
		}

		// disable original sprite
		if (disableRootSprite) {
			// True leaves only the pieces visible; false hides the piece root and leaves the
			// original sprite showing.
			spriteRenderer.enabled = false;
		} else {
			rootParts.gameObject.SetActive(false);
		}
		
		// Shifts the grid left by half the sprite width plus one cell and down by half its height;
		// for a 3 × 2 sprite cut 3 ways that is (-2.5, -1), which centres the pieces on this
		// object.
		rootParts.localPosition = new Vector3(-(spriteParts[0].bounds.size.x / 2f + spriteParts[0].bounds.size.x / level), 
		                                        -spriteParts[0].bounds.size.y / 2f,
		                                         transform.position.z);
	}
	
	/// <summary>
	/// Copies the sprite's rect into a new texture when that rect is narrower than its texture, and
	/// returns the texture itself otherwise.
	/// </summary>
	private Texture2D TextureFromSprite(Sprite sprite)
	{
		if(sprite.rect.width != sprite.texture.width){
			Texture2D newTexture = new Texture2D(Mathf.FloorToInt(sprite.rect.width), Mathf.FloorToInt(sprite.rect.height));
			Color[] newColors = sprite.texture.GetPixels(Mathf.FloorToInt(sprite.rect.x), 
			                                             Mathf.FloorToInt(sprite.rect.y), 
			                                             Mathf.FloorToInt(sprite.rect.width), 
			                                             Mathf.FloorToInt(sprite.rect.height));
			newTexture.SetPixels(newColors);
			newTexture.Apply();
			return newTexture;
		} else
			return sprite.texture;
	}
}
