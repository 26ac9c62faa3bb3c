using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Shared helpers: static utilities and extension methods on engine and game types. The random
/// helpers draw through Dice, so their trailing a_Seeded has the meaning it has there.
/// </summary>
public static class Helpers
{
	/// <summary>
	/// How ApplyConditionToBooleans combines a list of results.
	/// </summary>
	public enum TrueCondition
	{
		All,
		Any,
		None
	}

	/// <summary>
	/// How ApplyConditionToInteger compares its first value with its second.
	/// </summary>
	public enum CompareCondition
	{
		Equal,
		NotEqual,
		Less,
		LessOrEqual,
		Greater,
		GreaterOrEqual
	}

	/// <summary>
	/// The character sets GetCharFromInt and GetRandomChar draw from.
	/// </summary>
	public enum RandomCharType
	{
		NUMBER,
		LETTER,
		LIMITED_LETTER
	}

	private const string m_Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
	/// <summary>
	/// Letters that cannot be mistaken for digits on a display: no B, I, O, Q, S or Z.
	/// </summary>
	private const string m_LimitedLetters = "ACDEFGHJKLMNPRTUVWXY";
	private const string m_Digits = "0123456789";

	/// <summary>
	/// Controls copies every joystick axis and axis button for this many joysticks.
	/// </summary>
	private const int m_JoystickCount = 4;
	private const string m_JoystickPrefix = "Joystick";

	#region Build and command line

	/// <summary>
	/// True only in the demo build, which defines DEMO_MODE.
	/// </summary>
	public static bool IsDemoMode
	{
		get
		{
#if DEMO_MODE
			return true;
#else
			return false;
#endif
		}
	}

	/// <summary>
	/// Command-line flag that enables the debug menu, e.g. "game -debugmenu".
	/// </summary>
	public static string FlagDebugMenu { get { return "-debugmenu"; } }

	/// <summary>
	/// Command-line flag followed by a language code as the next argument, e.g. "-language fr".
	/// </summary>
	public static string FlagLanguage { get { return "-language"; } }

	/// <summary>
	/// Command-line flag that runs the automated playthrough.
	/// </summary>
	public static string FlagPlaythrough { get { return "-playthrough"; } }

	#endregion

	#region Identity and co-op

	/// <summary>
	/// Equal identities match; None matches nothing else; All and One match any other identity.
	/// </summary>
	public static bool Match(this Identity a_A, Identity a_B)
	{
		if (a_A == a_B)
		{
			return true;
		}
		if (a_A == Identity.None || a_B == Identity.None)
		{
			return false;
		}
		return a_A == Identity.All || a_A == Identity.One || a_B == Identity.All || a_B == Identity.One;
	}

	/// <summary>
	/// Equal types match, and All matches either type.
	/// </summary>
	public static bool Match(this CoopType a_A, CoopType a_B)
	{
		return a_A == a_B || a_A == CoopType.All || a_B == CoopType.All;
	}

	/// <summary>
	/// Albert and Baxter swap, All and None swap, One stays One.
	/// </summary>
	public static Identity Other(this Identity a_Identity)
	{
		switch (a_Identity)
		{
			case Identity.Albert:
				return Identity.Baxter;
			case Identity.Baxter:
				return Identity.Albert;
			case Identity.All:
				return Identity.None;
			case Identity.None:
				return Identity.All;
			default:
				return a_Identity;
		}
	}

	/// <summary>
	/// True when the list covers both characters: it holds All, or both Albert and Baxter.
	/// </summary>
	public static bool IsAllIdentities(List<Identity> a_Identities)
	{
		if (a_Identities == null)
		{
			return false;
		}
		return a_Identities.Contains(Identity.All) || (a_Identities.Contains(Identity.Albert) && a_Identities.Contains(Identity.Baxter));
	}

	/// <summary>
	/// Left and Right swap; None stays None.
	/// </summary>
	public static Facing Opposite(Facing a_Facing)
	{
		switch (a_Facing)
		{
			case Facing.Left:
				return Facing.Right;
			case Facing.Right:
				return Facing.Left;
			default:
				return Facing.None;
		}
	}

	#endregion

	#region Activation

	/// <summary>
	/// Shows or hides through the object's ActivateTransition when it has one, so a hide can play
	/// before the object turns off; otherwise SetActive at once. Each ActiveTSound and ActiveTMonitor on
	/// the object hears the change first. No change (already in that state) only runs a_Callback.
	/// </summary>
	public static void SetActiveT(this GameObject a_Object, bool a_Active, Action a_Callback = null)
	{
		if (a_Object == null)
		{
			return;
		}

		if (activeSelfT(a_Object) == a_Active)
		{
			if (a_Callback != null)
			{
				a_Callback();
			}
			return;
		}

		foreach (ActiveTSound sound in a_Object.GetComponents<ActiveTSound>())
		{
			sound.BeforeSetActiveT(a_Active);
		}
		foreach (ActiveTMonitor monitor in a_Object.GetComponents<ActiveTMonitor>())
		{
			monitor.BeforeSetActiveT(a_Active);
		}

		ActivateTransition transition = a_Object.GetComponent<ActivateTransition>();
		if (transition != null)
		{
			transition.SetActiveT(a_Active, a_Callback);
			// A plain SetActive(false) elsewhere leaves the transition believing it is shown, and
			// then it does not turn the object back on itself.
			if (a_Active && !a_Object.activeSelf)
			{
				a_Object.SetActive(true);
			}
			return;
		}

		a_Object.SetActive(a_Active);
		if (a_Callback != null)
		{
			a_Callback();
		}
	}

	/// <summary>
	/// The wanted state from SetActiveT: false while a hide transition is still running, even
	/// though activeSelf is still true. Parents are not looked at.
	/// </summary>
	public static bool activeSelfT(this GameObject a_Object)
	{
		if (a_Object == null)
		{
			return false;
		}
		ActivateTransition transition = a_Object.GetComponent<ActivateTransition>();
		if (transition != null)
		{
			return transition.IsActiveSelfT() && a_Object.activeSelf;
		}
		return a_Object.activeSelf;
	}

	#endregion

	#region Hierarchy

	/// <summary>
	/// Descendants of a_Root (not a_Root itself) whose name contains a_Name, depth first; with
	/// a_Recursive false only the direct children.
	/// </summary>
	public static List<Transform> FindAllContaining(this Transform a_Root, string a_Name, bool a_Recursive = true)
	{
		List<Transform> found = new List<Transform>();
		if (a_Root != null)
		{
			CollectContaining(a_Root, a_Name ?? string.Empty, a_Recursive, found);
		}
		return found;
	}

	private static void CollectContaining(Transform a_Parent, string a_Name, bool a_Recursive, List<Transform> r_Found)
	{
		for (int i = 0; i < a_Parent.childCount; i++)
		{
			Transform child = a_Parent.GetChild(i);
			if (child.name.Contains(a_Name))
			{
				r_Found.Add(child);
			}
			if (a_Recursive)
			{
				CollectContaining(child, a_Name, true, r_Found);
			}
		}
	}

	/// <summary>
	/// The first descendant, depth first, whose name contains a_Name; null if none.
	/// </summary>
	public static Transform FindContaining(this Transform a_Root, string a_Name)
	{
		if (a_Root == null)
		{
			return null;
		}
		for (int i = 0; i < a_Root.childCount; i++)
		{
			Transform child = a_Root.GetChild(i);
			if (child.name.Contains(a_Name))
			{
				return child;
			}
			Transform deeper = FindContaining(child, a_Name);
			if (deeper != null)
			{
				return deeper;
			}
		}
		return null;
	}

	/// <summary>
	/// The first descendant, depth first, named exactly a_Name (such as a bone); null if none.
	/// </summary>
	public static Transform GetChildRecursive(Transform a_Root, string a_Name)
	{
		if (a_Root == null)
		{
			return null;
		}
		for (int i = 0; i < a_Root.childCount; i++)
		{
			Transform child = a_Root.GetChild(i);
			if (child.name == a_Name)
			{
				return child;
			}
			Transform deeper = GetChildRecursive(child, a_Name);
			if (deeper != null)
			{
				return deeper;
			}
		}
		return null;
	}

	/// <summary>
	/// The ancestor a_Depth levels up (0 is the transform itself); stops at the root.
	/// </summary>
	public static Transform GetParent(this Transform a_Transform, int a_Depth)
	{
		Transform current = a_Transform;
		for (int i = 0; i < a_Depth && current != null && current.parent != null; i++)
		{
			current = current.parent;
		}
		return current;
	}

	/// <summary>
	/// Destroys every child object except those named in a_KeepNames. Destroy is deferred to the end
	/// of the frame; a_Immediate uses DestroyImmediate.
	/// </summary>
	public static void DestroyChildren(this Transform a_Transform, bool a_Immediate = false, List<string> a_KeepNames = null)
	{
		if (a_Transform == null)
		{
			return;
		}
		for (int i = a_Transform.childCount - 1; i >= 0; i--)
		{
			Transform child = a_Transform.GetChild(i);
			if (a_KeepNames != null && a_KeepNames.Contains(child.name))
			{
				continue;
			}
			if (a_Immediate)
			{
				UnityEngine.Object.DestroyImmediate(child.gameObject);
			}
			else
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}

	/// <summary>
	/// The T under a_Root (a_Root included) nearest to a_Position in the XY plane, if it is within
	/// a_MaxDistance; null otherwise.
	/// </summary>
	public static T GetClosestChild<T>(Component a_Root, Vector3 a_Position, float a_MaxDistance) where T : Component
	{
		if (a_Root == null)
		{
			return null;
		}
		T closest = null;
		float closestDistance = a_MaxDistance;
		foreach (T candidate in a_Root.GetComponentsInChildren<T>())
		{
			float distance = Vector2.Distance(candidate.transform.position, a_Position);
			if (distance <= closestDistance)
			{
				closest = candidate;
				closestDistance = distance;
			}
		}
		return closest;
	}

	/// <summary>
	/// Sets the layer of the object, and of all its descendants when a_Recursive.
	/// </summary>
	public static void SetLayer(this GameObject a_Object, int a_Layer, bool a_Recursive = false)
	{
		if (a_Object == null)
		{
			return;
		}
		a_Object.layer = a_Layer;
		if (a_Recursive)
		{
			Transform transform = a_Object.transform;
			for (int i = 0; i < transform.childCount; i++)
			{
				SetLayer(transform.GetChild(i).gameObject, a_Layer, true);
			}
		}
	}

	/// <summary>
	/// Micro scenes are lit, so each renderer under the object whose material has a micro variant
	/// (Language's micro materials, matched by name) switches to it. Layers are left alone, since
	/// selection colliders live on their own layer.
	/// </summary>
	public static void SetMicroRenderProperties(this GameObject a_Object)
	{
		if (a_Object == null || !Language.Instantiated)
		{
			return;
		}
		foreach (Renderer renderer in a_Object.GetComponentsInChildren<Renderer>(true))
		{
			Material material = renderer.sharedMaterial;
			if (material == null)
			{
				continue;
			}
			Material micro = Language.Instance.GetMicroMaterial(material.name);
			if (micro != null && micro != material)
			{
				renderer.sharedMaterial = micro;
			}
		}
	}

	/// <summary>
	/// Where a sound made by this object belongs: Micro inside a micro game, Menu inside an
	/// interface view, Level inside the level, Unknown otherwise.
	/// </summary>
	public static SoundOrigin SoundOrigin(Transform a_Transform)
	{
		if (a_Transform == null)
		{
			return global::SoundOrigin.Unknown;
		}
		if (a_Transform.GetComponentInParent<Micro>() != null || a_Transform.gameObject.layer == LayerMask.NameToLayer("Micros"))
		{
			return global::SoundOrigin.Micro;
		}
		if (a_Transform.GetComponentInParent<ViewLayer>() != null)
		{
			return global::SoundOrigin.Menu;
		}
		if (a_Transform.GetComponentInParent<Level>() != null)
		{
			return global::SoundOrigin.Level;
		}
		return global::SoundOrigin.Unknown;
	}

	/// <summary>
	/// True while a micro game is open, i.e. some Micro exists.
	/// </summary>
	public static bool IsMicroOpen()
	{
		return UnityEngine.Object.FindObjectOfType<Micro>() != null;
	}

	#endregion

	#region Components

	/// <summary>
	/// Adds a component of a_Source's type to the object and copies a_Source's settings into it:
	/// the fields Unity would serialize (lists and serializable classes copied, object references
	/// shared) and, for engine components, the public read-write properties.
	/// </summary>
	public static T AddComponent<T>(this GameObject a_Object, T a_Source) where T : Component
	{
		if (a_Object == null || a_Source == null)
		{
			return null;
		}
		Type type = a_Source.GetType();
		T copy = a_Object.AddComponent(type) as T;
		if (copy == null)
		{
			return null;
		}
		for (Type level = type; level != null && !IsEngineBase(level); level = level.BaseType)
		{
			CopySerializedFields(a_Source, copy, level, 0);
			if (IsEngineType(level))
			{
				CopyProperties(a_Source, copy, level);
			}
		}
		return copy;
	}

	private static bool IsEngineBase(Type a_Type)
	{
		return a_Type == typeof(object) || a_Type == typeof(UnityEngine.Object) || a_Type == typeof(Component)
			|| a_Type == typeof(Behaviour) || a_Type == typeof(MonoBehaviour);
	}

	private static bool IsEngineType(Type a_Type)
	{
		return a_Type.Namespace != null && a_Type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
	}

	/// <summary>
	/// Properties that would create material or mesh instances, or rename the object.
	/// </summary>
	private static readonly List<string> m_SkipProperties = new List<string>() { "material", "materials", "mesh", "name", "tag", "hideFlags" };

	private static void CopyProperties(object a_Source, object r_Target, Type a_Level)
	{
		foreach (PropertyInfo property in a_Level.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
		{
			if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0
				|| property.GetSetMethod() == null || property.GetGetMethod() == null
				|| m_SkipProperties.Contains(property.Name) || property.IsDefined(typeof(ObsoleteAttribute), true))
			{
				continue;
			}
			try
			{
				property.SetValue(r_Target, CopySerializedValue(property.GetValue(a_Source, null), 0), null);
			}
			catch (Exception)
			{
				// A property the stand-in or engine refuses to copy keeps the new component's value.
			}
		}
	}

	private static bool IsSerializedField(FieldInfo a_Field)
	{
		if (a_Field.IsStatic || a_Field.IsLiteral || a_Field.IsInitOnly || a_Field.IsNotSerialized)
		{
			return false;
		}
		return a_Field.IsPublic || a_Field.IsDefined(typeof(SerializeField), true);
	}

	private static void CopySerializedFields(object a_Source, object r_Target, Type a_Level, int a_Depth)
	{
		foreach (FieldInfo field in a_Level.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			if (IsSerializedField(field))
			{
				field.SetValue(r_Target, CopySerializedValue(field.GetValue(a_Source), a_Depth + 1));
			}
		}
	}

	/// <summary>
	/// A copy as serialization would make it: arrays, lists and [Serializable] classes are copied,
	/// values and UnityEngine.Object references are kept as they are.
	/// </summary>
	private static object CopySerializedValue(object a_Value, int a_Depth)
	{
		if (a_Value == null || a_Depth > 10)
		{
			return a_Value;
		}
		Type type = a_Value.GetType();
		if (type.IsValueType || type == typeof(string) || a_Value is UnityEngine.Object)
		{
			return a_Value;
		}
		if (type.IsArray)
		{
			Array source = (Array)a_Value;
			Array array = Array.CreateInstance(type.GetElementType(), source.Length);
			for (int i = 0; i < source.Length; i++)
			{
				array.SetValue(CopySerializedValue(source.GetValue(i), a_Depth + 1), i);
			}
			return array;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object item in (IList)a_Value)
			{
				list.Add(CopySerializedValue(item, a_Depth + 1));
			}
			return list;
		}
		if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
		{
			object copy = RuntimeHelpers.GetUninitializedObject(type);
			for (Type level = type; level != null && level != typeof(object); level = level.BaseType)
			{
				foreach (FieldInfo field in level.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsStatic || field.IsLiteral)
					{
						continue;
					}
					object value = field.GetValue(a_Value);
					field.SetValue(copy, IsSerializedField(field) ? CopySerializedValue(value, a_Depth + 1) : value);
				}
			}
			return copy;
		}
		return a_Value;
	}

	/// <summary>
	/// Sets the sprite's tint colour, alpha included.
	/// </summary>
	public static void SetColor(this SpriteRenderer a_Renderer, Color a_Color)
	{
		if (a_Renderer != null)
		{
			a_Renderer.color = a_Color;
		}
	}

	/// <summary>
	/// The renderer's alpha: the sprite colour for a SpriteRenderer, else the material's _Color; 1
	/// when there is neither.
	/// </summary>
	public static float GetAlpha(Renderer a_Renderer)
	{
		if (a_Renderer == null)
		{
			return 1f;
		}
		SpriteRenderer sprite = a_Renderer as SpriteRenderer;
		if (sprite != null)
		{
			return sprite.color.a;
		}
		Material material = a_Renderer.material;
		if (material != null && material.HasProperty("_Color"))
		{
			return material.GetColor("_Color").a;
		}
		return 1f;
	}

	/// <summary>
	/// Sets the alpha GetAlpha reads, keeping the colour.
	/// </summary>
	public static void SetAlpha(Renderer a_Renderer, float a_Alpha)
	{
		if (a_Renderer == null)
		{
			return;
		}
		SpriteRenderer sprite = a_Renderer as SpriteRenderer;
		if (sprite != null)
		{
			Color color = sprite.color;
			color.a = a_Alpha;
			sprite.color = color;
			return;
		}
		Material material = a_Renderer.material;
		if (material != null && material.HasProperty("_Color"))
		{
			Color color = material.GetColor("_Color");
			color.a = a_Alpha;
			material.SetColor("_Color", color);
		}
	}

	/// <summary>
	/// Kinematic bodies are moved only by code: turning kinematic on also stops the body, so it
	/// does not drift on with its old velocity.
	/// </summary>
	public static void SetKinematic(this Rigidbody2D a_Body, bool a_Kinematic)
	{
		if (a_Body == null)
		{
			return;
		}
		if (a_Kinematic)
		{
			a_Body.velocity = Vector2.zero;
			a_Body.angularVelocity = 0f;
			a_Body.bodyType = RigidbodyType2D.Kinematic;
		}
		else
		{
			a_Body.bodyType = RigidbodyType2D.Dynamic;
		}
	}

	#endregion

	#region Angles and vectors

	/// <summary>
	/// The world Z rotation in degrees, 0 to 360.
	/// </summary>
	public static float GetAngle(this Transform a_Transform)
	{
		return a_Transform.eulerAngles.z;
	}

	/// <summary>
	/// Sets the Z rotation in degrees: world by default, local with a_Local.
	/// </summary>
	public static void SetAngle(this Transform a_Transform, float a_Angle, bool a_Local = false)
	{
		if (a_Local)
		{
			Vector3 angles = a_Transform.localEulerAngles;
			angles.z = a_Angle;
			a_Transform.localEulerAngles = angles;
		}
		else
		{
			Vector3 angles = a_Transform.eulerAngles;
			angles.z = a_Angle;
			a_Transform.eulerAngles = angles;
		}
	}

	/// <summary>
	/// Turns the transform by a_Angle degrees about Z (positive is anticlockwise).
	/// </summary>
	public static void AddAngle(this Transform a_Transform, float a_Angle)
	{
		SetAngle(a_Transform, GetAngle(a_Transform) + a_Angle);
	}

	/// <summary>
	/// The Z rotation, in degrees from -180 to 180, that turns Vector2.left onto the vector: (-1, 0)
	/// gives 0 and (0, -1) gives 90. Used to turn an object's -x axis along a direction.
	/// </summary>
	public static float GetAngle(this Vector2 a_Vector)
	{
		return Mathf.Atan2(-a_Vector.y, -a_Vector.x) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// As the Vector2 version; z is ignored.
	/// </summary>
	public static float GetAngle(this Vector3 a_Vector)
	{
		return GetAngle(new Vector2(a_Vector.x, a_Vector.y));
	}

	/// <summary>
	/// Vector2.up turned anticlockwise by a_Angle degrees: 0 is up, 90 is left.
	/// </summary>
	public static Vector2 Vector2FromAngle(float a_Angle)
	{
		float radians = a_Angle * Mathf.Deg2Rad;
		return new Vector2(-Mathf.Sin(radians), Mathf.Cos(radians));
	}

	/// <summary>
	/// A rotation of a_Angle degrees about Z.
	/// </summary>
	public static Quaternion QuaternionFromAngle(float a_Angle)
	{
		return Quaternion.Euler(0f, 0f, a_Angle);
	}

	/// <summary>
	/// The vector turned anticlockwise by a_Angle degrees.
	/// </summary>
	public static Vector2 Rotate(Vector2 a_Vector, float a_Angle)
	{
		float radians = a_Angle * Mathf.Deg2Rad;
		float sin = Mathf.Sin(radians);
		float cos = Mathf.Cos(radians);
		return new Vector2(a_Vector.x * cos - a_Vector.y * sin, a_Vector.x * sin + a_Vector.y * cos);
	}

	/// <summary>
	/// Degrees from a_From to a_To, -180 to 180, positive anticlockwise.
	/// </summary>
	public static float SignedAngle(Vector2 a_From, Vector2 a_To)
	{
		float cross = a_From.x * a_To.y - a_From.y * a_To.x;
		float dot = a_From.x * a_To.x + a_From.y * a_To.y;
		return Mathf.Atan2(cross, dot) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// The vector shortened to a_Length if it is longer; shorter vectors are unchanged.
	/// </summary>
	public static Vector2 ClampToLength(Vector2 a_Vector, float a_Length)
	{
		if (a_Vector.magnitude > a_Length)
		{
			return a_Vector.normalized * a_Length;
		}
		return a_Vector;
	}

	/// <summary>
	/// The point of the segment a_LineStart to a_LineEnd nearest to a_Point.
	/// </summary>
	public static Vector2 ClosestPointOnLine(Vector2 a_Point, Vector2 a_LineStart, Vector2 a_LineEnd)
	{
		Vector2 line = a_LineEnd - a_LineStart;
		float lengthSquared = line.x * line.x + line.y * line.y;
		if (lengthSquared <= 0f)
		{
			return a_LineStart;
		}
		Vector2 toPoint = a_Point - a_LineStart;
		float t = Mathf.Clamp01((toPoint.x * line.x + toPoint.y * line.y) / lengthSquared);
		return a_LineStart + line * t;
	}

	/// <summary>
	/// True when the segments a_Start1-a_End1 and a_Start2-a_End2 cross or touch; the crossing point
	/// is written to r_Intersection. Parallel segments never count.
	/// </summary>
	public static bool LineSegmentIntersection(ref Vector2 r_Intersection, Vector2 a_Start1, Vector2 a_End1, Vector2 a_Start2, Vector2 a_End2)
	{
		Vector2 d1 = a_End1 - a_Start1;
		Vector2 d2 = a_End2 - a_Start2;
		float denominator = d1.x * d2.y - d1.y * d2.x;
		if (Mathf.Abs(denominator) < 1e-8f)
		{
			return false;
		}
		Vector2 offset = a_Start2 - a_Start1;
		float t = (offset.x * d2.y - offset.y * d2.x) / denominator;
		float u = (offset.x * d1.y - offset.y * d1.x) / denominator;
		if (t < 0f || t > 1f || u < 0f || u > 1f)
		{
			return false;
		}
		r_Intersection = a_Start1 + d1 * t;
		return true;
	}

	/// <summary>
	/// Component-wise a_Value / a_Scale, e.g. pixels over screen size gives a 0 to 1 fraction.
	/// </summary>
	public static Vector2 InverseScale(Vector2 a_Value, Vector2 a_Scale)
	{
		return new Vector2(a_Value.x / a_Scale.x, a_Value.y / a_Scale.y);
	}

	/// <summary>
	/// Each component rounded to the nearest int.
	/// </summary>
	public static Vector2Int ToVector2Int(Vector2 a_Vector)
	{
		return new Vector2Int(Mathf.RoundToInt(a_Vector.x), Mathf.RoundToInt(a_Vector.y));
	}

	public static Vector3 ToVector3(this Vector2 a_Vector)
	{
		return new Vector3(a_Vector.x, a_Vector.y, 0f);
	}

	public static Vector3 ToVector3(this Vector2Int a_Vector)
	{
		return new Vector3(a_Vector.x, a_Vector.y, 0f);
	}

	#endregion

	#region Random

	/// <summary>
	/// An int from a_Range.x to a_Range.y, both included, so (1, 3) gives 1, 2 or 3.
	/// </summary>
	public static int Random(this Vector2Int a_Range, bool a_Seeded = true)
	{
		int min = Mathf.Min(a_Range.x, a_Range.y);
		int max = Mathf.Max(a_Range.x, a_Range.y);
		return Dice.Range(min, max + 1, a_Seeded);
	}

	/// <summary>
	/// A point in the rectangle from (0, 0) to a_Size.
	/// </summary>
	public static Vector2 RandomInRectangle(Vector2 a_Size, bool a_Seeded = true)
	{
		return new Vector2(Dice.Range(0f, a_Size.x, a_Seeded), Dice.Range(0f, a_Size.y, a_Seeded));
	}

	/// <summary>
	/// A point on the segment from a_Start to a_End.
	/// </summary>
	public static Vector2 RandomPoint(Vector2 a_Start, Vector2 a_End, bool a_Seeded)
	{
		return Vector2.Lerp(a_Start, a_End, Dice.Value(a_Seeded));
	}

	/// <summary>
	/// A world point inside the box, following its offset, rotation and scale.
	/// </summary>
	public static Vector2 RandomPoint(this BoxCollider2D a_Collider, bool a_Seeded = true)
	{
		Vector2 size = a_Collider.size;
		Vector2 local = a_Collider.offset + new Vector2(Dice.Range(-0.5f, 0.5f, a_Seeded) * size.x, Dice.Range(-0.5f, 0.5f, a_Seeded) * size.y);
		return a_Collider.transform.TransformPoint(local);
	}

	/// <summary>
	/// A world point inside the collider: a box is sampled directly, other shapes by trying points
	/// in their bounds; after 30 misses the last point in the bounds is used.
	/// </summary>
	public static Vector2 RandomPoint(this Collider2D a_Collider, bool a_Seeded = true)
	{
		BoxCollider2D box = a_Collider as BoxCollider2D;
		if (box != null)
		{
			return RandomPoint(box, a_Seeded);
		}
		Bounds bounds = a_Collider.bounds;
		Vector2 point = bounds.center;
		for (int i = 0; i < 30; i++)
		{
			point = new Vector2(Dice.Range(bounds.min.x, bounds.max.x, a_Seeded), Dice.Range(bounds.min.y, bounds.max.y, a_Seeded));
			if (a_Collider.OverlapPoint(point))
			{
				break;
			}
		}
		return point;
	}

	/// <summary>
	/// A direction on the unit circle in the XY plane, z 0.
	/// </summary>
	public static Vector3 RandomOnUnitCircle3d(bool a_Seeded = true)
	{
		float radians = Dice.Range(0f, Mathf.PI * 2f, a_Seeded);
		return new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0f);
	}

	/// <summary>
	/// A random item; default (null) for an empty list.
	/// </summary>
	public static T PickRandom<T>(this IList<T> a_List, bool a_Seeded = true)
	{
		if (a_List == null || a_List.Count == 0)
		{
			return default(T);
		}
		return a_List[Dice.Range(0, a_List.Count, a_Seeded)];
	}

	/// <summary>
	/// A random item among those a_Predicate accepts; default (null) when none does.
	/// </summary>
	public static T PickRandomWhere<T>(this IList<T> a_List, Func<T, bool> a_Predicate, bool a_Seeded = true)
	{
		if (a_List == null)
		{
			return default(T);
		}
		List<T> candidates = new List<T>();
		foreach (T item in a_List)
		{
			if (a_Predicate(item))
			{
				candidates.Add(item);
			}
		}
		return PickRandom(candidates, a_Seeded);
	}

	/// <summary>
	/// Shuffles in place (Fisher-Yates), every order equally likely.
	/// </summary>
	public static void Shuffle<T>(this IList<T> a_List, bool a_Seeded = true)
	{
		if (a_List == null)
		{
			return;
		}
		for (int i = a_List.Count - 1; i > 0; i--)
		{
			int j = Dice.Range(0, i + 1, a_Seeded);
			T swap = a_List[i];
			a_List[i] = a_List[j];
			a_List[j] = swap;
		}
	}

	#endregion

	#region Collections

	/// <summary>
	/// The first item, or default (null) for an empty or null list.
	/// </summary>
	public static T First<T>(IList<T> a_List)
	{
		if (a_List == null || a_List.Count == 0)
		{
			return default(T);
		}
		return a_List[0];
	}

	/// <summary>
	/// The last item, or default (null) for an empty or null list.
	/// </summary>
	public static T Last<T>(this List<T> a_List)
	{
		if (a_List == null || a_List.Count == 0)
		{
			return default(T);
		}
		return a_List[a_List.Count - 1];
	}

	/// <summary>
	/// The item with the largest a_Selector value, the first one on ties; default when empty.
	/// </summary>
	public static T WhereMax<T>(this IEnumerable<T> a_List, Func<T, float> a_Selector)
	{
		T best = default(T);
		float bestValue = float.NegativeInfinity;
		bool found = false;
		foreach (T item in a_List)
		{
			float value = a_Selector(item);
			if (!found || value > bestValue)
			{
				best = item;
				bestValue = value;
				found = true;
			}
		}
		return best;
	}

	/// <summary>
	/// Adds the item unless it is null (a destroyed engine object counts as null).
	/// </summary>
	public static void AddNotNull<T>(this List<T> a_List, T a_Item)
	{
		if (IsNull(a_Item))
		{
			return;
		}
		a_List.Add(a_Item);
	}

	private static bool IsNull<T>(T a_Item)
	{
		if (a_Item == null)
		{
			return true;
		}
		UnityEngine.Object engineObject = a_Item as UnityEngine.Object;
		return engineObject is UnityEngine.Object && engineObject == null;
	}

	/// <summary>
	/// Adds the item only if the list does not hold it yet.
	/// </summary>
	public static void AddOnce<T>(this List<T> a_List, T a_Item)
	{
		if (!a_List.Contains(a_Item))
		{
			a_List.Add(a_Item);
		}
	}

	/// <summary>
	/// AddOnce for each item, so neither old nor new duplicates are added.
	/// </summary>
	public static void AddRangeOnce<T>(this List<T> a_List, IEnumerable<T> a_Items)
	{
		if (a_Items == null)
		{
			return;
		}
		foreach (T item in new List<T>(a_Items))
		{
			AddOnce(a_List, item);
		}
	}

	/// <summary>
	/// Removes every occurrence of each item, duplicates included.
	/// </summary>
	public static void RemoveEach<T>(this List<T> a_List, IEnumerable<T> a_Items)
	{
		if (a_Items == null)
		{
			return;
		}
		List<T> remove = new List<T>(a_Items);
		a_List.RemoveAll(item => remove.Contains(item));
	}

	/// <summary>
	/// Replaces every occurrence of a_Old with a_New.
	/// </summary>
	public static void Replace<T>(List<T> a_List, T a_Old, T a_New)
	{
		EqualityComparer<T> comparer = EqualityComparer<T>.Default;
		for (int i = 0; i < a_List.Count; i++)
		{
			if (comparer.Equals(a_List[i], a_Old))
			{
				a_List[i] = a_New;
			}
		}
	}

	/// <summary>
	/// True when both lists hold the same items the same number of times, in any order.
	/// </summary>
	public static bool SameItems<T>(List<T> a_A, List<T> a_B)
	{
		if (a_A == null || a_B == null)
		{
			return a_A == null && a_B == null;
		}
		if (a_A.Count != a_B.Count)
		{
			return false;
		}
		List<T> remaining = new List<T>(a_B);
		foreach (T item in a_A)
		{
			if (!remaining.Remove(item))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// All: the list is not empty and every value is true. Any: at least one is true. None: none is
	/// true.
	/// </summary>
	public static bool ApplyConditionToBooleans(TrueCondition a_Condition, List<bool> a_Values)
	{
		int trueCount = 0;
		int count = a_Values != null ? a_Values.Count : 0;
		for (int i = 0; i < count; i++)
		{
			if (a_Values[i])
			{
				trueCount++;
			}
		}
		switch (a_Condition)
		{
			case TrueCondition.All:
				return count > 0 && trueCount == count;
			case TrueCondition.Any:
				return trueCount > 0;
			case TrueCondition.None:
				return trueCount == 0;
			default:
				return false;
		}
	}

	/// <summary>
	/// Compares a_A with a_B, e.g. Less is a_A &lt; a_B.
	/// </summary>
	public static bool ApplyConditionToInteger(CompareCondition a_Condition, int a_A, int a_B)
	{
		switch (a_Condition)
		{
			case CompareCondition.Equal:
				return a_A == a_B;
			case CompareCondition.NotEqual:
				return a_A != a_B;
			case CompareCondition.Less:
				return a_A < a_B;
			case CompareCondition.LessOrEqual:
				return a_A <= a_B;
			case CompareCondition.Greater:
				return a_A > a_B;
			case CompareCondition.GreaterOrEqual:
				return a_A >= a_B;
			default:
				return false;
		}
	}

	#endregion

	#region Text

	/// <summary>
	/// The text's non-empty lines, without line ends. With a_StripComments, lines starting with
	/// "//" or "#" (after leading spaces) are dropped as well.
	/// </summary>
	public static List<string> GetLines(string a_Text, bool a_StripComments)
	{
		List<string> lines = new List<string>();
		if (string.IsNullOrEmpty(a_Text))
		{
			return lines;
		}
		foreach (string raw in a_Text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			string trimmed = line.Trim();
			// A byte-order mark left at the start of the file would end up in the first ID.
			trimmed = trimmed.TrimStart('\uFEFF');
			if (trimmed.Length == 0)
			{
				continue;
			}
			if (a_StripComments && (trimmed.StartsWith("//", StringComparison.Ordinal) || trimmed.StartsWith("#", StringComparison.Ordinal)))
			{
				continue;
			}
			lines.Add(line.TrimStart('\uFEFF'));
		}
		return lines;
	}

	/// <summary>
	/// Puts a_Value in place of the "%s0" token (or the shorter "%0") in a_Format.
	/// </summary>
	public static string Replace(string a_Format, string a_Value)
	{
		if (a_Format == null)
		{
			return a_Value;
		}
		if (a_Format.Contains("%s0"))
		{
			return a_Format.Replace("%s0", a_Value);
		}
		return a_Format.Replace("%0", a_Value);
	}

	/// <summary>
	/// A fixed character for a_Value: NUMBER gives a digit, LETTER A to Z, LIMITED_LETTER a letter
	/// that cannot pass for a digit; values wrap round the set.
	/// </summary>
	public static string GetCharFromInt(RandomCharType a_Type, int a_Value)
	{
		string set = CharacterSet(a_Type);
		int index = ((a_Value % set.Length) + set.Length) % set.Length;
		return set[index].ToString();
	}

	/// <summary>
	/// The character at a_Value in the voyage's random string (Storyteller.m_RandomNumberString for
	/// NUMBER, m_RandomLetterString for letters), so it repeats with the seed; falls back to
	/// GetCharFromInt before a story has been generated.
	/// </summary>
	public static string GetRandomChar(RandomCharType a_Type, int a_Value)
	{
		string source = string.Empty;
		if (Storyteller.Instantiated)
		{
			source = a_Type == RandomCharType.NUMBER ? Storyteller.Instance.m_RandomNumberString : Storyteller.Instance.m_RandomLetterString;
		}
		if (string.IsNullOrEmpty(source))
		{
			return GetCharFromInt(a_Type, a_Value);
		}
		int index = ((a_Value % source.Length) + source.Length) % source.Length;
		return source[index].ToString();
	}

	private static string CharacterSet(RandomCharType a_Type)
	{
		switch (a_Type)
		{
			case RandomCharType.NUMBER:
				return m_Digits;
			case RandomCharType.LIMITED_LETTER:
				return m_LimitedLetters;
			default:
				return m_Letters;
		}
	}

	#endregion

	#region Input codes

	/// <summary>
	/// The KeyCode named by a_Code, such as "Space" or "Joystick1Button0" (case ignored);
	/// KeyCode.None for anything else, numbers and axis names included.
	/// </summary>
	public static KeyCode ToKeyCode(string a_Code)
	{
		string code = a_Code != null ? a_Code.Trim() : string.Empty;
		if (code.Length == 0 || !char.IsLetter(code[0]))
		{
			return KeyCode.None;
		}
		KeyCode keyCode;
		if (Enum.TryParse<KeyCode>(code, true, out keyCode) && Enum.IsDefined(typeof(KeyCode), keyCode))
		{
			return keyCode;
		}
		return KeyCode.None;
	}

	/// <summary>
	/// Replaces each joystick-template code, such as a control axis code from Controls, with its
	/// copies for joysticks 1 to 4 ("Joystick1" + code ...), the names Controls indexes them by.
	/// Codes already numbered are kept as they are.
	/// </summary>
	public static void AddJoysticks(ref List<string> r_Codes)
	{
		List<string> result = new List<string>();
		foreach (string code in r_Codes)
		{
			if (IsNumberedJoystick(code))
			{
				result.Add(code);
				continue;
			}
			for (int i = 1; i <= m_JoystickCount; i++)
			{
				result.Add(m_JoystickPrefix + i + code);
			}
		}
		r_Codes = result;
	}

	/// <summary>
	/// Replaces each code for any joystick ("Joystick" with no number, as Language lists them, e.g.
	/// "JoystickButton0") with the numbered codes for joysticks 1 to 4, so a press tells which
	/// joystick it came from; other codes are kept.
	/// </summary>
	public static void ExpandJoysticks(ref List<string> r_Codes)
	{
		List<string> result = new List<string>();
		foreach (string code in r_Codes)
		{
			if (code != null && code.StartsWith(m_JoystickPrefix, StringComparison.Ordinal) && !IsNumberedJoystick(code))
			{
				string rest = code.Substring(m_JoystickPrefix.Length);
				for (int i = 1; i <= m_JoystickCount; i++)
				{
					result.Add(m_JoystickPrefix + i + rest);
				}
			}
			else
			{
				result.Add(code);
			}
		}
		r_Codes = result;
	}

	private static bool IsNumberedJoystick(string a_Code)
	{
		return a_Code != null && a_Code.Length > m_JoystickPrefix.Length
			&& a_Code.StartsWith(m_JoystickPrefix, StringComparison.Ordinal) && char.IsDigit(a_Code[m_JoystickPrefix.Length]);
	}

	#endregion
}
