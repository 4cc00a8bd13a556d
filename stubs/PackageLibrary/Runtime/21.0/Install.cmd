@rem Stand-in for the installer of Runtime 21.0 from the vendor's package library: downloaded into the repository on import; it installs nothing.
@exit /b 0
