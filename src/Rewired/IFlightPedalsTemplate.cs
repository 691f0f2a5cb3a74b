namespace Rewired {
    using UnityEngine;
    using Rewired.Utils;
    using Rewired.Utils.Classes.Utility;

    /// <summary>
    /// Provides a template for Flight Pedals.
    /// </summary>
    public interface IFlightPedalsTemplate : IControllerTemplate {

        /// <summary>
        /// Gets the left pedal.
        /// </summary>
	    IControllerTemplateAxis leftPedal { get; }

        /// <summary>
        /// Gets the right pedal.
        /// </summary>
        IControllerTemplateAxis rightPedal { get; }

        /// <summary>
        /// Gets the slide.
        /// </summary>
        IControllerTemplateAxis slide { get; }
    }
}
