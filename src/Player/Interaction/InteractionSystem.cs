namespace Player.Interaction
{
    /// <summary>
    /// Константы дистанции взаимодействия.
    /// </summary>
    public static class InteractionSystem
    {
        /// <summary>
        /// Рекомендуемая дистанция взаимодействия в метрах.
        /// </summary>
        public const float RecommendedInteractionDistanceMeters = 4f;
    }
}
