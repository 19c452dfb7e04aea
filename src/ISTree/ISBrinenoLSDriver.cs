using System;

namespace CaldaVan.ISTree
{
    /// <summary>
    /// A driver of a Brineno LS receiver: an area that the Brineno tag form downloads a tag to.
    /// </summary>
    [Serializable]
    public class ISBrinenoLSDriver : ISDriver
    {
    }
}
