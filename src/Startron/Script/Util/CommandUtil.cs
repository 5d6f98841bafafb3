/*
 * Runs typed cheat commands. The first space-separated word is transformed by a helper and
 * compared with fixed case labels, and the remaining words are parsed as arguments. Matching
 * commands change GameState directly, for example toggling flags, granting cargo, collectibles or
 * addons, placing sky tiles, or spawning hives, ships or a dark star, and they report through
 * ProgramUtil.Message. Unmatched words do nothing, and any exception raised while parsing or
 * running a command becomes a single invalid-command warning.
 */
using System;

namespace Game;

/// <summary>
/// Handles cheat codes.
/// </summary>
internal class CommandUtil
{
    /// <summary>
    /// A shared generator, used only to pick one of the canned replies.
    /// </summary>
    private static readonly Random random = new();

    /// <summary>
    /// Parses a cheat code.
    /// </summary>
    public static void ParseCommand(string command)
    {
        try
        {
            // Splitting on single spaces keeps empty entries, so doubled spaces change bits.Length
            // and put empty strings in argument positions, which then fail to parse.
            string[] bits = command.Trim().Split(' ');
            Entity entity;

            switch (ObfuscationUtil.Obfuscate(bits[0]))
            {
                case "/1vt><>};k":
                    GameState.unlimitedMode = !GameState.unlimitedMode;
                    ProgramUtil.Message(ProgramState.language.GetText(GameState.unlimitedMode ? "buildUnlimitedOn" : "buildUnlimitedOff"));
                    break;

                case "/2tZi;qn":
                    GameState.showPlacerLines = !GameState.showPlacerLines;
                    ProgramUtil.Message(ProgramState.language.GetText(GameState.showPlacerLines ? "showPlacerLinesOn" : "showPlacerLinesOff"));
                    break;

                case "/J>F;":
                    // Two words give one unit and three words give an amount. Ids 240 and above go
                    // to the collectibles array instead of the cargo bay and are granted once,
                    // ignoring any amount. Example: arguments 5 and 20 call Give(5, 20) and report
                    // (x20).
                    if (bits.Length == 2)
                    {
                        byte resource = byte.Parse(bits[1]);
                        if (resource >= 240)
                        {
                            AttributeUtil.Add(GameState.collectibles, resource);
                            GameUtil.CheckCollectibles();
                        }
                        else
                        {
                            CargoBayUtil.Give(resource);
                        }
                        ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(resource) + " (x1)"));
                    }
                    else if (bits.Length == 3)
                    {
                        byte resource = byte.Parse(bits[1]);
                        if (resource >= 240)
                        {
                            AttributeUtil.Add(GameState.collectibles, resource);
                            GameUtil.CheckCollectibles();
                            ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(resource) + " (x1)"));
                        }
                        else
                        {
                            short amount = short.Parse(bits[2]);
                            CargoBayUtil.Give(resource, amount);
                            ProgramUtil.Message(ProgramState.language.GetText("received", ProgramState.language.GetTileName(resource) + " (x" + amount + ")"));
                        }
                    }
                    else
                    {
                        ProgramUtil.Warn(ProgramState.language.GetText("errorInvalidParameters"));
                    }
                    break;

                case "/>kn2>n2L2k":
                    ProgramUtil.Message(ObfuscationUtil.Deobfuscate(ProgramState.OBFUSCATED_SKIP_SHOP_MSG));
                    InteriorUtil.ChangeTile(GameState.shipAndDockMap, 30, 19, 4, 6);
                    break;

                case "/>k()Z":
                    // Adds ids 240 through 253, fourteen in all, then checks collectibles once.
                    // AttributeUtil.Add skips ids already present and adds nothing once no zero
                    // slot remains.
                    for (int i = 240; i <= 253; i++)
                    {
                        AttributeUtil.Add(GameState.collectibles, (byte)i);
                    }
                    GameUtil.CheckCollectibles();
                    break;

                case "/>kkYk":
                    // Adds nine fixed addon ids, and ids already present are skipped.
                    AttributeUtil.Add(GameState.addons, 145);
                    AttributeUtil.Add(GameState.addons, 166);
                    AttributeUtil.Add(GameState.addons, 146);
                    AttributeUtil.Add(GameState.addons, 150);
                    AttributeUtil.Add(GameState.addons, 151);
                    AttributeUtil.Add(GameState.addons, 152);
                    AttributeUtil.Add(GameState.addons, 153);
                    AttributeUtil.Add(GameState.addons, 162);
                    AttributeUtil.Add(GameState.addons, 163);
                    break;

                case "/8><1<":
                    // Uses the Send overload that takes the target entity index when one is set
                    // (above -1), otherwise the overload without it.
                    if (GameState.targetEntity > -1)
                    {
                        TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), GameState.inSystem, GameState.targetEntity, "Hi :)");
                    }
                    else
                    {
                        TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), GameState.inSystem, "Hi :)");
                    }
                    break;

                case "/3>vJn":
                    // The sky tile is set at the player's transient tile position, and with no
                    // current entity nothing happens. The next two commands work the same way with
                    // other tile ids.
                    entity = PlayerUtil.GetCurrentEntity();
                    if (entity != null)
                    {
                        entity.SetSky(GameState.transientPlayerTileX, GameState.transientPlayerTileZ, 193);
                    }
                    break;

                case "/itL1k":
                    entity = PlayerUtil.GetCurrentEntity();
                    if (entity != null)
                    {
                        entity.SetSky(GameState.transientPlayerTileX, GameState.transientPlayerTileZ, 197);
                    }
                    break;

                case "/3ZoLt":
                    entity = PlayerUtil.GetCurrentEntity();
                    if (entity != null)
                    {
                        entity.SetSky(GameState.transientPlayerTileX, GameState.transientPlayerTileZ, 194);
                    }
                    break;

                case "/iLL}>;n":
                    System system = PlayerUtil.GetCurrentSystem();
                    entity = PlayerUtil.GetCurrentEntity(system);
                    for (int i = 0; i < 25; i++)
                    {
                        SystemUtil.SpawnHive(system, entity);
                    }
                    break;

                case "/i8;;no":
                    system = PlayerUtil.GetCurrentSystem();
                    entity = PlayerUtil.GetCurrentEntity(system);
                    EntityUtil.SmashMeteorInto(entity);
                    ProgramUtil.Message(ProgramState.language.GetText("meteorLanded"));
                    GameState.headline = ProgramState.language.GetText("eventMeteor") + entity.name + ProgramState.language.GetText("eventIn") + system.name + ProgramState.language.GetText("eventSystem");
                    break;

                case "/JLk":
                case "/JLk<Lk;":
                case "/it>2":
                case "/vLit>2":
                case "/vL}ZqJ;}":
                case "/><21tn;":
                    // These six commands only answer with a fixed refusal.
                    ProgramUtil.Message("No ☺");
                    break;

                case "/<>t(":
                    string[] help =
                    {
                        "Not right now.",
                        "This isn't the time to do that.",
                        "Maybe later.",
                        "Reticulating splines."
                    };
                    // Picks one of the four replies uniformly at random.
                    ProgramUtil.Message(help[random.Next(help.Length)]);
                    break;

                case "/oZqq":
                    // A ship is appended only while shipCount is below 1024, and at the limit the
                    // command does nothing. The new ship uses the player's engine colour and the
                    // current cosmos, system and body positions.
                    if (GameState.shipCount < 1024)
                    {
                        GameState.ships[GameState.shipCount] = new(ShipUtil.GenerateName(), 5, 3,
                            GameState.engineColour, GameState.cosmosPosX, GameState.cosmosPosZ, GameState.systemPosX, GameState.systemPosZ,
                            GameState.bodyPosX, GameState.bodyPosZ, true);
                        GameState.shipCount++;
                    }
                    break;

                case "/)q>;vk":
                    // Works the same way as the previous command but passes 3 and 2 instead of 5
                    // and 3.
                    if (GameState.shipCount < 1024)
                    {
                        GameState.ships[GameState.shipCount] = new(ShipUtil.GenerateName(), 3, 2,
                            GameState.engineColour, GameState.cosmosPosX, GameState.cosmosPosZ, GameState.systemPosX, GameState.systemPosZ,
                            GameState.bodyPosX, GameState.bodyPosZ, true);
                        GameState.shipCount++;
                    }
                    break;

                case "/kZq(v;nn":
                    TransmissionUtil.Send(SpeciesUtil.GetTransmissionPortrait(GameState.species), SystemUtil.CreateDarkStar(), "Darkness");
                    break;
            }
        }
        catch (Exception)
        {
            // Any exception, such as a failed byte or short parse, ends the command with this one
            // warning. Effects already applied before the failure are kept.
            ProgramUtil.Warn(ProgramState.language.GetText("errorInvalidCommand"));
        }
    }
}
