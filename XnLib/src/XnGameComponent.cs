using Microsoft.Xna.Framework;

namespace XnLib;

/// <summary>
/// Defines a component for a <see cref="XnGameObject"/>.
/// </summary>
public abstract class XnGameComponent
{
	/// <summary>
	/// The object this component is owned by.
	/// </summary>
	public XnGameObject Owner;

	/// <remarks>
	/// Default constructor. Sets owner to null.
	/// </remarks>
	public XnGameComponent()
	{
		// Owner stays null until something assigns it; Attached receives the owner but the base
		// implementation does not store it.
		Owner = null;
	}

	/// <summary>
	/// Gets the unique ID of the component family.
	/// </summary>
	public abstract string GetFamilyID();

	/// <summary>
	/// Gets the unique ID of the component.
	/// </summary>
	public abstract string GetComponentID();

	/// <remarks>
	/// Call when the component is attached to an owner.
	/// </remarks>
	public virtual void Attached(XnGameObject owner)
	{
	}

	/// <summary>
	/// Updates the component.
	/// </summary>
	public abstract void Update(float delta);
}
