using System.Collections.Generic;

namespace BrasaRex.Views.Insurance.Banner
{
    /// <summary>
    /// Implementers may show either a text bullet or an image bullet. The contract does not say
    /// which takes precedence when both are set.
    /// </summary>
    public interface IBulletListControl
    {
        /// <summary>
        /// Gets or sets the collection of item to be displayed
        /// </summary>
        IEnumerable<string> Items { get; set; }

        /// <summary>
        /// Gets or sets the BulletCharacter
        /// </summary>
        string BulletCharacter { get; set; }

        /// <summary>
        /// Gets or sets the BulletImage
        /// </summary>
        System.IO.Stream BulletImage { get; set; }
    }
}
