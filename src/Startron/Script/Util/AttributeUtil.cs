namespace Game;

/// <summary>
/// Utility methods for attribute arrays.
/// </summary>
internal class AttributeUtil
{
    /// <summary>
    /// Adds an attribute if it doesn't already exist.
    /// </summary>
    public static void Add(byte[] attributes, byte attributeId)
    {
        if (!Contains(attributes, attributeId))
        {
            for (int a = 0; a < attributes.Length; a++)
            {
                if (attributes[a] == 0)
                {
                    attributes[a] = attributeId;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Returns whether an attribute exists in the array.
    /// </summary>
    public static bool Contains(byte[] attributes, byte attributeId)
    {
        for (int a = 0; a < attributes.Length; a++)
        {
            if (attributes[a] == attributeId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Removes an attribute if it exists.
    /// </summary>
    public static void Remove(byte[] attributes, byte attributeId)
    {
        for (int a = 0; a < attributes.Length; a++)
        {
            if (attributes[a] == attributeId)
            {
                attributes[a] = 0;
            }
        }
    }
}
