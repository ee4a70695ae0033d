using UnityEngine;

// The aura effect drawn over a character picture: a placeholder effect object ("CharacterEffect")
// under the texture, one per texture.
public static class ApplyCharacterEffect {
	const string EFFECT_NAME = "CharacterEffect";

	public static void AttachEffect(UITexture tex, stInstanceUserCharacter character) {
		if (null == tex || null != tex.transform.Find(EFFECT_NAME))
			return;
		GameObject effect = NGUITools.AddChild(tex.gameObject);
		effect.name = EFFECT_NAME;
	}

	public static void DetachEffect(UITexture tex) {
		if (null == tex)
			return;
		Transform effect = tex.transform.Find(EFFECT_NAME);
		if (null != effect)
			Object.Destroy(effect.gameObject);
	}
}
