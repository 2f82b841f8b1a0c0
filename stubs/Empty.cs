// Stand-in for Produire.Core, utopiat.Control and Produire.PGraphics: empty, as the launcher only
// embeds them and registers them with the plug-in manager.
