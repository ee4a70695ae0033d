/*
 * Keeps one Material for each eTextureName slot, all created by Make with the shader of
 * matTransparent, and fills each material's texture from Resources only when that material is
 * first requested. Make must run once before any lookup, because it allocates listTexture and
 * fills both dictionaries. Callers get a material either directly through GetMaterial or through a
 * packedTexture, which holds the same Material object as the matching listTexture slot. Names
 * containing a triple underscore load from under image/, the others from the Resources root, and
 * only the root names can be looked up by string.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Builds one transparent-shader Material per eTextureName and loads each texture lazily on first
/// request.
/// </summary>
public class MakeTexture : MonoBehaviour
{
	// Material を取得したい場合は GetTexture() を呼ぶ
	// Textureに透過画像を使われている場合はMaterialのプロパティをTransparentにする必要があります.
	public enum eTextureName
	{
	/// <summary>
	/// Starting at 1 leaves index 0 without a name, but Make still fills slot 0.
	/// </summary>
	back = 1,
	number,
	stage,
	crash,
	paint,
	cube,
	/// <summary>
	/// Triple underscore becomes a slash, so game___bomb_1 loads from image/game/bomb_1.
	/// </summary>
	game___bomb_1,
	game___button_1,
	game___button_2,
	game___charicter,
	game___combo_image,
	game___combo_image_font,
	game___drill,
	game___gold,
	game___key,
	game___key_gauge_bar_1,
	game___key_gauge_bar_2,
	game___medal,
	game___multi_ticket,
	game___number_font,
	game___pause,
	game___potion_1,
	game___protect,
	game___puzzle_back_1,
	game___puzzle_bg,
	game___puzzle_fever_back,
	game___puzzle_fever_bar,
	game___puzzle_hp_bar_1,
	game___puzzle_hp_bar_2,
	game___single_ticket,
	game___tile_set,
	game___time_icon,
	game___vision,
		cntMax
	}
    /// <summary>
    /// Pairs one name with its shared Material. isReady is this object's own flag, so a texture
    /// already loaded through GetMaterial is loaded again here on the first GetTexture call.
    /// </summary>
    public class packedTexture
    {
        public bool isReady;
        public eTextureName name;
        public Material matTexture;
        public MakeTexture scriptMakeTexture;
        public Texture2D imgTexture;
		/// <summary>
		/// These defaults cover the whole texture: UV from 0 to 1 on both axes, with unit width and
		/// height.
		/// </summary>
		public Rect imgUV						= Rect.MinMaxRect(0.0f, 0.0f , 1.0f, 1.0f);
		public float  imgWidth					= 1.0f;
		public float  imgHeight					= 1.0f;
        public packedTexture()
        {
        }

        public Material GetTexture()
        {
            if (isReady == false)
            {
				// Loads with the same underscore-to-folder mapping that
				// GetMaterial applies.
				imgTexture	= Resources.Load(ResourcePath(name), typeof(Texture2D)) as Texture2D;
				if (null == imgTexture)
				{
					Debug.LogError(string.Format("{0} is not exist in Resources.", name.ToString()));
				}
				// A missing texture is logged and then dereferenced here, so it throws.
				imgTexture.filterMode	= FilterMode.Point;
				imgTexture.wrapMode		= TextureWrapMode.Clamp;
				matTexture.mainTexture	= imgTexture;
				matTexture.color		= new Color(1f, 1f, 1f, 1f);
				
                isReady = true;
            }
            return matTexture;
        }
    }
	public Material[]					listTexture;
	//共通のTransparent
	public Material						matTransparent;
	public Dictionary<eTextureName, packedTexture> listTextures = new Dictionary<eTextureName, packedTexture>();
	 //検索用.
	Dictionary<string, eTextureName>	listTextureName	= new Dictionary<string, eTextureName>();
	/// <summary>
	/// Only names without a triple underscore are in listTextureName, so "back" is found, but
	/// "game___key" is not and returns null after the log.
	/// </summary>
	public packedTexture GetPackedTexture(string _name)
	{
		eTextureName	name;
		bool found	= listTextureName.TryGetValue(_name, out name);
		if(found)
		{
			return GetPackedTexture(name);
		}
		Debug.LogError(string.Format("{0} is not material from texture list.", _name));
		return null;
	}
	/// <summary>
	/// On a miss, TryGetValue leaves value null, so the log is followed by a null return.
	/// </summary>
	public packedTexture GetPackedTexture(eTextureName _name)
	{
		bool found	= false;
		packedTexture value;
		found	= listTextures.TryGetValue(_name, out value);
		if(false == found)
		{
			Debug.LogError(string.Format("{0} is not material from texture list.", _name));
		}
		return value;
	}
	public Material GetMaterial(string _name)
	{
		eTextureName	name;
		bool found	= listTextureName.TryGetValue(_name, out name);
		if(found)
		{
			return GetMaterial(name);
		}
		Debug.LogError(string.Format("{0} is not material from texture list.", _name));
		return null;
	}
	/// <summary>
	/// For example, game___key_gauge_bar_1 becomes image/game/key_gauge_bar_1, while back stays
	/// back at the Resources root. Resources.Load takes the path without its extension.
	/// </summary>
	private static string ResourcePath(eTextureName _name)
	{
		string	path		= _name.ToString();
		if(path.Contains("___"))
		{
			path = "image/"+path.Replace("___","/");
		}
		return path;
	}
	// シェーダーを指定することができます.
	public Material GetMaterial(eTextureName _name, ref Material matShader)
	{
		// matShader is only read for its shader; the ref passes nothing back to the caller.
		int		textureIndex		= (int)_name;
		Texture2D image	= null;
		// 非同期読込が完了してない場合はまだ取得しない.
		if (null == listTexture[textureIndex].mainTexture)
		{
			// The shader check runs only while the slot has no texture. A slot that is already
			// loaded keeps its current shader, and a later call with a different shader returns
			// the existing material unchanged.
			image	= Resources.Load(ResourcePath(_name), typeof(Texture2D)) as Texture2D;
			if (null == image)
			{
				Debug.LogError(string.Format("{0} is not exist in Resources.", _name.ToString()));
			}
			image.filterMode	= FilterMode.Point;
			image.wrapMode		= TextureWrapMode.Clamp;
			// The material is rebuilt only when the shader differs, which replaces the slot shared
			// with packedTexture.
			if(listTexture[textureIndex].shader.name != matShader.shader.name)
			{
			// After this, the packedTexture for this name still holds the previous Material, so
			// the two lookups no longer return the same object.
			listTexture[textureIndex]	= new Material(matShader.shader);
			}
			listTexture[textureIndex].mainTexture	= image;
			listTexture[textureIndex].color			= new Color( 1f, 1f, 1f, 1f );
		}
		return listTexture[textureIndex];
	}
	
	/// <summary>
	/// Fills the same Material that the packedTexture holds, so a texture loaded here is also
	/// visible through packedTexture.matTexture.
	/// </summary>
	public Material GetMaterial(eTextureName _name)
	{
		int		textureIndex		= (int)_name;
		string	path		= _name.ToString();
		//「___」が名前に入っていたら置換する.
		//階層を作ることができるのでそれをつなげて作る.
		bool	hasFolder		= path.Contains("___");
		if(hasFolder)
		{
		 	path = path.Replace("___","/");
			path = "image/"+path;
		}
		Texture2D image		= null;
		// 非同期読込が完了してない場合はまだ取得しない.
		if (null == listTexture[textureIndex].mainTexture)
		{
			if(hasFolder)
			{
				image	= Resources.Load(path, typeof(Texture2D)) as Texture2D;
			}
			else
			{
				image	= Resources.Load(_name.ToString(), typeof(Texture2D)) as Texture2D;
			}
			if (null == image)
			{
				if(hasFolder)
				{
					Debug.LogError(string.Format("{0} is not exist in Resources.", path));
				}
				else
				{
					Debug.LogError(string.Format("{0} is not exist in Resources.", _name.ToString()));
				}
			}
			image.filterMode	= FilterMode.Point;
			image.wrapMode		= TextureWrapMode.Clamp;
			listTexture[textureIndex].mainTexture	= image;
			listTexture[textureIndex].color			= new Color( 1f, 1f, 1f, 1f );
		}
		return listTexture[textureIndex];
	}

	/// <summary>
	/// A second call throws on listTextures.Add, because the dictionaries are set in their field
	/// initializers and never cleared. matTransparent must be assigned before the call.
	/// </summary>
	public void Make()
	{
		// 34 slots must equal cntMax; slots 0 to 33 cover every enum value.
		listTexture		= new Material[34];
		Shader	shader		= matTransparent.shader;
		for( int i = 0; i < (int)eTextureName.cntMax; i++ )
		{
			//全部同じ透過シェーダー.
			listTexture[i]		= new Material(shader);
			// Slot 0 has no enum member, so its name converts to "0", and that name also goes into
			// listTextureName and listTextures.
			eTextureName    name	= (eTextureName)i;
			string			path		= name.ToString();
			bool			hasFolder		= path.Contains("___");
			if(hasFolder)
			{
				 path = path.Replace("___","/");
				// This path string is built but not used further.
				path = "Assets/Resources/image/"+path+".png";
			}
			else
			{
				//3階層以下の画像以外は検索に使う用のリストに登録.
				listTextureName.Add(name.ToString(), name);
			}
			
			packedTexture	tex		= new packedTexture();
			tex.name				= name;
			tex.matTexture			= listTexture[i];
			tex.scriptMakeTexture	= this;
			listTextures.Add(name, tex);
		}
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
