/*
 * Turns a press on a sidebar button into either a Ghost that follows the pressing cursor or, for
 * Special, a character ability that runs at once. SendGhost picks a texture from the button's type
 * and passes Special presses to HandleSpecial. HandleSpecial looks up the owning player through
 * GameManager and switches on its CharacterType: Speed and Heal act immediately and yield no
 * ghost, and other characters get a ghost showing their special icon. Draw puts a cost label or
 * the ability display above the button before drawing the base sprite. GetSpecialCost maps each
 * character to its special's cost in the shared game data.
 */
using Xna = Microsoft.Xna.Framework;
using XnaG = Microsoft.Xna.Framework.Graphics;
//===============================
namespace FarmFury
{
    /// <summary>
    /// Sidebar button; pressing it gives the cursor a ghost for the button type, or fires an
    /// instant special ability.
    /// </summary>
    class Button : UIElement
    {
        /// <summary>
        /// Set once in the constructor; it picks the ghost texture in SendGhost and the label in
        /// Draw, and is cast to GhostType for every ghost this button makes.
        /// </summary>
        ButtonType type;

        public bool HasCursor;
        //---------------------
        public Button(Xna.Vector2 position, XnaG.Texture2D tex, int owner, ButtonType type)
            : base(position, owner, tex)
        {
            HasCursor = false;
            this.type = type;

            // The hit area is the texture size, shifted by Origin so it matches where the sprite
            // is drawn.
            space = new Xna.Rectangle((int)(position.X - Origin.X), (int)(position.Y - Origin.Y), tex.Width, tex.Height);
        }//Constructor
        //---------------------
        //---------------------
        public Ghost SendGhost(PlayerCursor parent)
        {
            // Stays null when HandleSpecial runs an instant ability, so a null result means the
            // press made no ghost.
            Ghost ghost = null;

            switch (type)
            {
                case ButtonType.CowFactory:
                    // Each ghost starts at the cursor's current position and is given that cursor
                    // as its parent.
                    ghost = new Ghost(parent.Position, TextureManager.UITexture.Button_CowFactory, Owner, parent, (GhostType)type);
                    break;
                case ButtonType.MouseFactory:
                    ghost = new Ghost(parent.Position, TextureManager.UITexture.Button_MouseFactory, Owner, parent, (GhostType)type);
                    break;
                case ButtonType.Upgrade:
                    ghost = new Ghost(parent.Position, TextureManager.UITexture.Button_Upgrade, Owner, parent, (GhostType)type);
                    break;
                case ButtonType.Special:
                    // Special has no fixed texture, so the result depends on the owner's
                    // character.
                    ghost = HandleSpecial(parent);
                    break;
                default:
                    // Types not listed get a ghost with the upgrade texture; the cast to GhostType
                    // means the two enums must keep the same values.
                    ghost = new Ghost(parent.Position, TextureManager.UITexture.Button_Upgrade, Owner, parent, (GhostType)type);
                    break;
            }//switch

            return ghost;
        }//SendGhost
        //---------------------
        //---------------------
        Ghost HandleSpecial(PlayerCursor parent)
        {
            // Owner is cast straight to PlayerId, so it must hold a valid PlayerId value for this
            // lookup.
            Player player = GameManager.GetPlayer((PlayerId)Owner);
            Ghost ghost = null;

            // Speed and Heal fire at once and leave ghost null; every other character falls to
            // default and gets a ghost.
            switch (player.CharacterType)
            {
                case CharacterType.Speed:
                    {
                        GameDataLib.GameData data = GameDataLib.GameData.GetInstance();
                        // A press while the ability is not usable only plays the beep in the else
                        // branch.
                        if (player.Ability.IsUseable() == true)
                        {
                            player.Ability.UseAbility();

                            // Changes the speed of the other player's cursor and hoover.
                            // OtherPlayer is used as given for the cursor and minus 1 for the
                            // player lookup.
                            UIManager.ChangeCursorSpeed(OtherPlayer,
                                                        data.CursorSpeedMultiplyer);

                            GameManager.GetPlayer(OtherPlayer - 1).hoover.ChangeSpeed(data.CursorSpeedMultiplyer);
                            // The upgrade sound marks a used ability; a refused press gets the
                            // beep instead.
                            SoundManager.PlaySE(SEType.Upgrade);


                            Xna.Vector2 fwPosition;
                            // Position plus half the texture size, so a 64 by 48 texture puts the
                            // fireworks 32 right and 24 below Position; because the hit area
                            // subtracts Origin, this is the sprite's middle only when Origin is
                            // zero.
                            fwPosition = Position +
                                         new Xna.Vector2(m_texture.Width / 2,
                                                         m_texture.Height / 2);

                            // The sprite mode is set before the two CreateOneShot calls that
                            // follow.
                            GameManager.GetUIEffect().Mode = SpriteMode.VerticalRectangle;
                            GameManager.GetUIEffect().CreateOneShot(OneShotEffects.FireWork3D,
                                                                    40,
                                                                    Xna.Color.Aquamarine,
                                                                    fwPosition,
                                                                    60.0f,
                                                                    1.0f,
                                                                    -Xna.MathHelper.PiOver2,
                                                                    Xna.MathHelper.TwoPi,
                                                                    0.6f);

                            GameManager.GetUIEffect().CreateOneShot(OneShotEffects.FireWork3D,
                                                                    80,
                                                                    Xna.Color.Aqua,
                                                                    fwPosition,
                                                                    100.0f,
                                                                    1.0f,
                                                                    -Xna.MathHelper.PiOver2,
                                                                    Xna.MathHelper.PiOver4,
                                                                    0.7f);
                        }//if
                        else
                        {
                            // Refused press: no ability use, no speed change and no effect, and
                            // ghost stays null.
                            SoundManager.PlaySE(SEType.Beep);
                        }//else
                    }
                    break;

                case CharacterType.Heal:
                    // Heal checks usability the same way as Speed and only beeps when the ability
                    // is not ready.
                    if (player.Ability.IsUseable() == true)
                    {
                        PlayerId playerId = (PlayerId)Owner;
                        // Vector2 is a struct, so shifting officePos below moves only the effect
                        // position, not the office.
                        Xna.Vector2 officePos = GameManager.GetPlayer(playerId).office.Position;
                        float officeOffset = 100.0f;

                        if(playerId == PlayerId.One)
                        {
                            // Moves the heal effect 100 units toward the middle of the field,
                            // which is the right side for player one and the left for player two.
                            officePos.X += officeOffset;
                        }//if
                        else
                        {
                            officePos.X -= officeOffset;
                        }//else

                        GameManager.Search.Heal((PlayerId)player.ID);

                        // Uses the field effects with the star sprite mode, not the UI effects
                        // used by Speed.
                        GameManager.GetEffects().Mode = SpriteMode.Star;
                        GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork3D,
                                                                40,
                                                                Xna.Color.LimeGreen,
                                                                officePos,
                                                                160.0f,
                                                                2.0f,
                                                                0.0f,
                                                                Xna.MathHelper.TwoPi,
                                                                1.75f);

                        // The ability is used after the heal and the effect, so the usable check
                        // above applies to this press.
                        player.Ability.UseAbility();
                    }//if
                    else
                    {
                        SoundManager.PlaySE(SEType.Beep);
                    }//else
                    break;
                // Any other character, including Main, FireWall, Decoy and Ninja, gets a ghost
                // carrying its special icon, with ButtonType.Special cast to GhostType.
                default:
                    XnaG.Texture2D specialIcon = TextureManager.GetSpecialIcon(player.CharacterType);
                    ghost = new Ghost(parent.Position, specialIcon, Owner, parent, (GhostType)type);
                    break;
            }//swirch

            // Null for Speed and Heal whether or not the ability was usable.
            return ghost;
        }//HandleSpecial
        //---------------------
        //---------------------
        public override void Draw(XnaG.SpriteBatch sp)
        {
            // Vector2 is copied here, so raising the label does not move the button.
            Xna.Vector2 textOffsetPosition = Position;
            // The label is drawn 30 units above the button.
            textOffsetPosition.Y -= 30; 

            // Upgrade and any other type get no label, and only the base sprite is drawn.
            switch (type)
            {
                case ButtonType.CowFactory:
                // The cost label is tinted with the owner's colour, so a cost of 150 shows as
                // $150.
                sp.DrawString(TextureManager.UITexture.FontArial,
                              "$" + GameDataLib.GameData.GetInstance().CowFacoryCost,
                              textOffsetPosition,
                              GameManager.GetPlayer((PlayerId)Owner).Colour);
                    break;
                case ButtonType.MouseFactory:
                sp.DrawString(TextureManager.UITexture.FontArial,
                              "$" + GameDataLib.GameData.GetInstance().MouseFactoryCost,
                              textOffsetPosition,
                              GameManager.GetPlayer((PlayerId)Owner).Colour);
                    break;
                case ButtonType.Special:
                    // Special shows the owner's ability display at the label spot instead of a
                    // cost.
                    Player player = GameManager.GetPlayer((PlayerId)Owner);
                   player.Ability.Draw(sp, textOffsetPosition);
                    break;
            }//switch

            // The base sprite is drawn last, after the label in the same batch.
            base.Draw(sp);
        }//Draw
        //---------------------
        //---------------------
        public static int GetSpecialCost(CharacterType type)
        {
            // Speed reads CursorSpeedSpecialCost and Ninja reads TowerBuildCost, so those names
            // don't match the characters they price.
            switch (type)
            {
                case CharacterType.Main:
                    return GameDataLib.GameData.GetInstance().ExplosionCost;

                case CharacterType.Heal:
                    return GameDataLib.GameData.GetInstance().HealCost;

                case CharacterType.FireWall:
                    return GameDataLib.GameData.GetInstance().FireWallCost;

                case CharacterType.Decoy:
                    return GameDataLib.GameData.GetInstance().DecoyBuildCost;

                case CharacterType.Speed:
                    return GameDataLib.GameData.GetInstance().CursorSpeedSpecialCost;

                case CharacterType.Ninja:
                    return GameDataLib.GameData.GetInstance().TowerBuildCost;
            }//switch

            // Any character not listed gets -1 instead of a cost.
            return -1;
        }//GetSpecialCost
        //---------------------

        //---------------------
    }//Button
}//namespace FarmFury
