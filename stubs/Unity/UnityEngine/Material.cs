// Stand-in for UnityEngine.Material (Unity 4 API): a plain holder of its shader and of the property
// values set on it (floats, colours, textures by property name).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		[SerializeField]
		Shader m_Shader;
		readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		// A blank material, as the resource loader hands out for missing art.
		Material()
		{
		}

		public Material(Shader shader)
		{
			m_Shader = shader;
		}

		public Material(Material source)
		{
			if (source == null)
				return;
			name = source.name;
			m_Shader = source.m_Shader;
			foreach (KeyValuePair<string, object> pair in source.m_Properties)
				m_Properties[pair.Key] = pair.Value;
		}

		public Shader shader
		{
			get { return m_Shader; }
			set { m_Shader = value; }
		}

		// "_Color"; white until set, as the shaders' default is.
		public Color color
		{
			get { return HasProperty("_Color") ? GetColor("_Color") : Color.white; }
			set { SetColor("_Color", value); }
		}

		// "_MainTex".
		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public bool HasProperty(string propertyName)
		{
			return m_Properties.ContainsKey(propertyName);
		}

		public void SetFloat(string propertyName, float value)
		{
			m_Properties[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			object value;
			return m_Properties.TryGetValue(propertyName, out value) && value is float ? (float)value : 0f;
		}

		public void SetColor(string propertyName, Color value)
		{
			m_Properties[propertyName] = value;
		}

		public Color GetColor(string propertyName)
		{
			object value;
			return m_Properties.TryGetValue(propertyName, out value) && value is Color ? (Color)value : new Color(0f, 0f, 0f, 0f);
		}

		public void SetTexture(string propertyName, Texture value)
		{
			m_Properties[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			object value;
			m_Properties.TryGetValue(propertyName, out value);
			return value as Texture;
		}
	}
}
