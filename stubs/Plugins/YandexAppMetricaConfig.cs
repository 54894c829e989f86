// Stand-in for the AppMetrica SDK's config type (not the real SDK): only the type that ConfigUpdateHandler names.
public class YandexAppMetricaConfig { }
