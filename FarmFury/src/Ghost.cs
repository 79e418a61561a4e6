/*
 * Previews a build, upgrade or special ability at a player's cursor and carries it out when
 * confirmed. Each frame Update moves the ghost beside the cursor and runs the checks for its type:
 * factory limit, free space, money and the allowed screen band. It stores the outcome in canPlace
 * and swaps between an enabled and a disabled icon. Deploy acts only while that stored result is
 * true; it rechecks space and money, charges the player, plays effects and sound, and registers
 * any new object with the collision lists, the search grid and the collision manager. Update has
 * to run before Deploy, or the result will not reflect the cursor's current spot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameDataLib;

namespace FarmFury
{
    class Ghost : GameObject
    {
        /// <summary>
        /// Gap in pixels between the side bar and the start of the build band; CheckBuildArea and
        /// CheckBuildAreaHalfGame add it to the side bar's inner edge.
        /// </summary>
        public const int _BUILD_SPACE_IN_EDGE = 40;
        /// <summary>
        /// Extra pixels below the top bar that a build spot must clear; CheckBuildArea needs the
        /// cursor Y to be strictly greater than the bar's bottom plus this margin.
        /// </summary>
        public const int _TOP_BAR_BUILD_MARGIN = 25;
        private PlayerCursor parent;
        public GhostType type;
        /// <summary>
        /// Result of the last Update; Deploy does nothing while it is false.
        /// </summary>
        private bool canPlace;
        /// <summary>
        /// Multiplier on a texture's radius for the clearance circle tested against existing
        /// collision objects; at 2, a building needs a clear circle twice its texture radius.
        /// </summary>
        public float radScale = 2f;

        public Ghost(Vector2 position, Texture2D tex, int owner, PlayerCursor parent, GhostType type)
            : base(owner, tex, position)
        {
            // canPlace starts false, so Deploy does nothing until Update has run at least once.
            canPlace = false;
            this.type = type;
            this.parent = parent;
            // Half alpha draws the preview see-through over the field.
            this.Colour = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }

        public bool CanDeploy
        {
            get { return canPlace; }
        }

        public override void Update(float time)
        {
            // The ghost follows the cursor and is shifted by half of its current texture's width,
            // to the left for player 1 and to the right otherwise, so the icon sits beside the
            // cursor instead of under it.
            Position = parent.Position;
            if (Owner == 1)
                Position.X -= (m_texture.Width * 0.5f);
            else
                Position.X += (m_texture.Width * 0.5f);
            base.Update(time);
            if (type == GhostType.CowFactory)
            {
                // Reaching the factory limit ends the check early with the disabled icon, so
                // neither money nor space is looked at.
                if (GameManager.GetPlayer((PlayerId)Owner).IsFactoryLimit)
                {
                    canPlace = false;
                    m_texture = TextureManager.UITexture.NoButton_CowFactory;
                    return;
                }
                int cost = GameData.GetInstance().CowFacoryCost;
                // The clearance radius comes from the first cow factory texture, the same texture
                // Deploy uses for player 1.
                float cowFactoryRadius = TextureManager.GetTexRadius(TextureManager.GameTextures.CowFactories[0], false) * radScale;
                // All three must hold: no collision object inside the clearance circle around the
                // cursor, enough money, and the cursor inside the build band. Any failure shows
                // the disabled icon.
                if (!CollisionManager._instance.CollisionCheck(cowFactoryRadius, parent.Position) && GameManager.GetPlayer((PlayerId)Owner).Money >= cost && CheckBuildArea())
                {
                    canPlace = true;
                    m_texture = TextureManager.UITexture.Button_CowFactory;
                }
                else
                {
                    canPlace = false;
                    m_texture = TextureManager.UITexture.NoButton_CowFactory;
                }
            }
            else if (type == GhostType.MouseFactory)
            {
                if (GameManager.GetPlayer((PlayerId)Owner).IsFactoryLimit)
                {
                    canPlace = false;
                    m_texture = TextureManager.UITexture.NoButton_MouseFactory;
                    return;
                }
                int cost = GameData.GetInstance().MouseFactoryCost;
                // Same rules as the cow factory, using the mouse factory's cost and the radius of
                // its first texture.
                float mouseFactoryRadius = TextureManager.GetTexRadius(TextureManager.GameTextures.MouseFactories[0], false) * radScale;
                if (!CollisionManager._instance.CollisionCheck(mouseFactoryRadius, parent.Position) && GameManager.GetPlayer((PlayerId)Owner).Money >= cost && CheckBuildArea())
                {
                    canPlace = true;
                    m_texture = TextureManager.UITexture.Button_MouseFactory;
                }
                else
                {
                    canPlace = false;
                    m_texture = TextureManager.UITexture.NoButton_MouseFactory;
                }
            }
            else if (type == GhostType.Upgrade)
            {
                CollisionObject obj;
                // Upgrade looks for one of this owner's factories under the cursor. It tries cow
                // factories first and mouse factories only when none is hit, and it compares money
                // against that factory's own UpgradeCost.
                if (CollisionManager._instance.CollisionCheck(parent.Position, Owner, Identity.CowFactory, out obj))
                {
                    int cost = ((CowFactory)obj).UpgradeCost;
                    if (GameManager.GetPlayer((PlayerId)Owner).Money >= cost && obj.identity == Identity.CowFactory)
                    {
                        canPlace = true;
                        m_texture = TextureManager.UITexture.Button_Upgrade;
                    }
                    else
                    {
                        canPlace = false;
                        m_texture = TextureManager.UITexture.NoButton_Upgrade;
                    }
                }
                else if (CollisionManager._instance.CollisionCheck(parent.Position, Owner, Identity.MouseFactory, out obj))
                {
                    int cost = ((MouseFactory)obj).UpgradeCost;
                    if (GameManager.GetPlayer((PlayerId)Owner).Money >= cost && obj.identity == Identity.MouseFactory)
                    {
                        canPlace = true;
                        m_texture = TextureManager.UITexture.Button_Upgrade;
                    }
                    else
                    {
                        canPlace = false;
                        m_texture = TextureManager.UITexture.NoButton_Upgrade;
                    }
                }
                else
                {
                    // With no owned factory under the cursor there is nothing to upgrade.
                    canPlace = false;
                    m_texture = TextureManager.UITexture.NoButton_Upgrade;
                }
            }
            else if (type == GhostType.Special)
            {
                Player p = GameManager.GetPlayer((PlayerId)Owner);
                // Special branches on the player's character type; each branch uses its own cost
                // and its own placement rule.
                if (p.CharacterType == CharacterType.Main)
                {
                    int cost = GameData.GetInstance().ExplosionCost;
                    // Explosion and heal only need money and the cursor outside this player's side
                    // bar, so they can be aimed anywhere across the field.
                    if (p.Money >= cost && CheckSideBarArea())
                    {
                        canPlace = true;
                        m_texture = TextureManager.GetSpecialIcon(p.CharacterType);
                    }
                    else
                    {
                        canPlace = false;
                        m_texture = TextureManager.GetNoSpecialIcon(p.CharacterType);
                    }
                }
                else if (p.CharacterType == CharacterType.Healer)
                {
                    int cost = GameData.GetInstance().HealCost;
                    if (p.Money >= cost && CheckSideBarArea())
                    {
                        canPlace = true;
                        m_texture = TextureManager.GetSpecialIcon(p.CharacterType);
                    }
                    else
                    {
                        canPlace = false;
                        m_texture = TextureManager.GetNoSpecialIcon(p.CharacterType);
                    }
                }
                else if (p.CharacterType == CharacterType.Decoy)
                {
                    // Decoy needs the build band, a clear circle based on the decoy texture's
                    // radius, and enough money.
                    if (CheckBuildArea())
                    {
                        int cost = GameData.GetInstance().DecoyBuildCost;
                        float decoyRadius = TextureManager.GetTexRadius(TextureManager.GameTextures.Decoy, false) * radScale;
                        if (!CollisionManager._instance.CollisionCheck(decoyRadius, parent.Position) && p.Money >= cost && CheckBuildArea())
                        {
                            canPlace = true;
                            m_texture = TextureManager.GetSpecialIcon(p.CharacterType);
                        }
                        else
                        {
                            canPlace = false;
                            m_texture = TextureManager.GetNoSpecialIcon(p.CharacterType);
                        }
                    }
                    else
                    {
                        canPlace = false;
                        m_texture = TextureManager.GetNoSpecialIcon(p.CharacterType);
                    }
                }
                else if (p.CharacterType == CharacterType.FireWall)
                {
                    int cost = GameData.GetInstance().FireWallCost;
                    // Firewall uses the wider band from CheckBuildAreaHalfGame and does no
                    // clearance test.
                    if (p.Money >= cost && CheckBuildAreaHalfGame())
                    {
                        canPlace = true;
                        m_texture = TextureManager.GetSpecialIcon(p.CharacterType);
                    }
                    else
                    {
                        canPlace = false;
                        m_texture = TextureManager.GetNoSpecialIcon(p.CharacterType);
                    }
                }
                else if (p.CharacterType == CharacterType.Ninja)
                {
                    // Ninja is held back by the factory limit in the same way as factories, and
                    // its clearance circle reuses the decoy texture's radius.
                    if (GameManager.GetPlayer((PlayerId)Owner).IsFactoryLimit)
                    {
                        canPlace = false;
                        m_texture = TextureManager.GetNoSpecialIcon(p.CharacterType);
                        return;
                    }
                    if (CheckBuildArea())
                    {
                        int cost = GameData.GetInstance().TowerBuildCost;
                        float towerRadius = TextureManager.GetTexRadius(TextureManager.GameTextures.Decoy, false) * radScale;
                        if (!CollisionManager._instance.CollisionCheck(towerRadius, parent.Position) && p.Money >= cost)
                        {
                            canPlace = true;
                            m_texture = TextureManager.GetSpecialIcon(p.CharacterType);
                        }
                        else
                        {
                            canPlace = false;
                            m_texture = TextureManager.GetNoSpecialIcon(p.CharacterType);
                        }
                    }
                    else
                    {
                        canPlace = false;
                        m_texture = TextureManager.GetNoSpecialIcon(p.CharacterType);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the cursor X lies strictly inside this owner's build band and its
        /// Y lies below the top bar plus margin. For player 1 the band starts at the side bar's
        /// inner edge plus 40 and ends at that edge plus BUILD_AREA; player 2's band mirrors this
        /// from the right. Example with bounds X 0, side bar width 100 and BUILD_AREA 300: leftEdge
        /// is 140, so X must lie between 140 and 400. With Right at 1280, rightEdge is 1140, so X
        /// must lie between 880 and 1140.
        /// </summary>
        private bool CheckBuildArea()
        {
            bool xValid = false;
            bool topBarValid = false;
            if (Owner == 1)
            {
                int leftEdge = GameManager.GameBounds.X + TextureManager.UITexture.SideBar.Width + _BUILD_SPACE_IN_EDGE;
                xValid =
                    parent.Position.X < leftEdge - _BUILD_SPACE_IN_EDGE + Player.BUILD_AREA
                    &&
                    parent.Position.X > leftEdge;
            }
            else
            {
                int rightEdge = GameManager.GameBounds.Right - TextureManager.UITexture.SideBar.Width - _BUILD_SPACE_IN_EDGE;
                xValid =
                    parent.Position.X > rightEdge + _BUILD_SPACE_IN_EDGE - Player.BUILD_AREA
                    &&
                    parent.Position.X < rightEdge;
            }
            // Example: bounds Y 0 and a bar height of 40 give a topBar of 65, so the cursor Y must
            // exceed 65.
            int topBar = GameManager.GameBounds.Y + TextureManager.UITexture.Bar.Height + _TOP_BAR_BUILD_MARGIN;
            topBarValid = parent.Position.Y > topBar;
            if (xValid)
                return topBarValid;
            return false;
        }

        /// <summary>
        /// Only keeps the cursor off this owner's own side bar. Player 1 needs X past the bar's
        /// right edge and player 2 needs X left of the bar's left edge; there is no Y test and no
        /// far limit.
        /// </summary>
        private bool CheckSideBarArea()
        {
            if (Owner == 1)
            {
                int leftEdge = GameManager.GameBounds.X + TextureManager.UITexture.SideBar.Width;
                return parent.Position.X > leftEdge;
            }
            else
            {
                int rightEdge = GameManager.GameBounds.Right - TextureManager.UITexture.SideBar.Width;
                return parent.Position.X < rightEdge;
            }
        }

        /// <summary>
        /// Like the X test in CheckBuildArea, but the far limit is two BUILD_AREA widths past
        /// leftEdge (or before rightEdge), and Y is not tested. With leftEdge 140 and BUILD_AREA
        /// 300, X must lie between 140 and 740.
        /// </summary>
        private bool CheckBuildAreaHalfGame()
        {
            if (Owner == 1)
            {
                int leftEdge = GameManager.GameBounds.X + TextureManager.UITexture.SideBar.Width + _BUILD_SPACE_IN_EDGE;
                return parent.Position.X < leftEdge + Player.BUILD_AREA + Player.BUILD_AREA
                    && parent.Position.X > leftEdge;
            }
            else
            {
                int rightEdge = GameManager.GameBounds.Right - TextureManager.UITexture.SideBar.Width - _BUILD_SPACE_IN_EDGE;
                return parent.Position.X > rightEdge - Player.BUILD_AREA - Player.BUILD_AREA
                    && parent.Position.X < rightEdge;
            }
        }

        /// <summary>
        /// Carries out the previewed action and returns true when something was built or upgraded,
        /// or when a usable special was used. For the build band it relies on canPlace from the
        /// last Update, and it rechecks only space and money here.
        /// </summary>
        public bool Deploy()
        {

            // deployed stays null unless a new object is created, and it decides whether the
            // registration at the end runs; upgraded marks success for actions that leave no new
            // object to register.
            CollisionObject deployed = null;
            bool upgraded = false;
            if (canPlace)
            {
                if (type == GhostType.CowFactory)
                {
                    int cost = GameData.GetInstance().CowFacoryCost;
                    float cowFactoryRadius = TextureManager.GetTexRadius(TextureManager.GameTextures.CowFactories[0], false) * radScale;
                    if (!CollisionManager._instance.CollisionCheck(cowFactoryRadius, parent.Position) && GameManager.GetPlayer((PlayerId)Owner).Money >= cost)
                    {
                        Texture2D cf = null;
                        // Player 1 gets the plain texture and player 2 gets the flipped variant.
                        if (Owner == 1)
                            cf = TextureManager.GameTextures.CowFactories[0];
                        else if (Owner == 2)
                            cf = TextureManager.GameTextures.CowFactoriesFlip[0];

                        deployed = new CowFactory(Owner, cf, parent.Position, cowFactoryRadius);
                        GameManager.GetPlayer((PlayerId)Owner).SubmitFactory(deployed);
                        GameManager.GetEffects().Mode = SpriteMode.HorizontalRectangle;
                        GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork, 80, Color.CadetBlue, parent.Position, 200.0f, .5f, 0.0f, MathHelper.TwoPi, 1.0f);
                        GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork, 80, Color.OrangeRed, parent.Position, 200.0f, .5f, 0.0f, MathHelper.TwoPi, 1.0f);
                        // Money is taken only after the factory exists, so a failed recheck above
                        // never charges the player.
                        GameManager.GetPlayer((PlayerId)Owner).UseMoney(cost);
                        SoundManager.PlaySE(SEType.Build, false);
                    }
                }
                else if (type == GhostType.MouseFactory)
                {
                    int cost = GameData.GetInstance().MouseFactoryCost;
                    float mouseFactoryRadius = TextureManager.GetTexRadius(TextureManager.GameTextures.MouseFactories[0], false) * radScale;
                    if (!CollisionManager._instance.CollisionCheck(mouseFactoryRadius, parent.Position) && GameManager.GetPlayer((PlayerId)Owner).Money >= cost)
                    {
                        Texture2D mf = null;
                        if (Owner == 1)
                            mf = TextureManager.GameTextures.MouseFactories[0];
                        else if (Owner == 2)
                            mf = TextureManager.GameTextures.MouseFactoriesFlip[0];

                        deployed = new MouseFactory(Owner, mf, parent.Position, mouseFactoryRadius);
                        GameManager.GetPlayer((PlayerId)Owner).SubmitFactory(deployed);
                        GameManager.GetEffects().Mode = SpriteMode.noGradientDot;
                        GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork, 80, Color.Olive, parent.Position, 200.0f, .5f, 0.0f, MathHelper.TwoPi, 1.5f);
                        GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork, 80, Color.Purple, parent.Position, 200.0f, .5f, 0.0f, MathHelper.TwoPi, 1.5f);
                        GameManager.GetPlayer((PlayerId)Owner).UseMoney(cost);
                        SoundManager.PlaySE(SEType.Build, false);
                    }
                }
                else if (type == GhostType.Upgrade)
                {
                    CollisionObject factory;
                    // Cow factories are tried first, and the mouse factory search runs only if no
                    // cow factory is under the cursor; factory holds whichever was hit.
                    if (CollisionManager._instance.CollisionCheck(parent.Position, Owner, Identity.CowFactory, out factory)
                        || CollisionManager._instance.CollisionCheck(parent.Position, Owner, Identity.MouseFactory, out factory))
                    {
                        // The cost is read before Upgrade and SetCosts run, so the player pays the
                        // price the ghost showed rather than the new one. Both factory kinds are
                        // handled through Factory.
                        int cost = ((Factory)factory).UpgradeCost;
                        if (GameManager.GetPlayer((PlayerId)Owner).Money >= cost)
                        {
                            ((Factory)factory).Upgrade();
                            ((Factory)factory).SetCosts();
                            GameManager.GetPlayer((PlayerId)Owner).UseMoney(cost);
                            GameManager.GetEffects().Mode = SpriteMode.VerticalRectangle;
                            // The bursts play at the factory's own position, not at the cursor's.
                            GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork3D, 40, Color.Gray, factory.Position,
                                80.0f, 1.0f, -MathHelper.PiOver2, MathHelper.TwoPi, .9f);
                            GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork3D, 80, Color.Goldenrod, factory.Position,
                                100.0f, 1.0f, -MathHelper.PiOver2, MathHelper.PiOver4, .8f);
                            upgraded = true;
                            SoundManager.PlaySE(SEType.Upgrade, false);
                        }
                    }
                }
                else if (type == GhostType.Special)
                {
                    // UseSpecial may fill deployed with a decoy or a tower, and its returned
                    // success flag is carried in upgraded.
                    upgraded = UseSpecial(ref deployed, upgraded);
                }
                // A new object joins its owner's collision list (player 2's list for owner 2,
                // player 1's otherwise). It then gets its search grid index stored on it and is
                // added to the collision manager.
                if (deployed != null)
                {
                    if (Owner == 2)
                        CollisionManager._instance.PlayerTwo.Add(deployed);
                    else
                        CollisionManager._instance.PlayerOne.Add(deployed);
                    deployed.SearchIndex = GameManager.Search.SubmitToGrid(deployed);
                    CollisionManager.GetInstance().AddColidee(deployed);
                    return true;
                }
                else if (upgraded)
                    return true;
            }
            // Reached when canPlace is false, a recheck failed, or an upgrade found no factory or
            // not enough money.
            return false;
        }

        /// <summary>
        /// Fires the owner's character ability if it is usable; otherwise it returns result
        /// unchanged, which is false when called from Deploy. Once the ability is usable, every
        /// path returns true. Decoy and tower hand their new object back through deployed so that
        /// Deploy registers it, while the firewall registers its own walls here.
        /// </summary>
        private bool UseSpecial(ref CollisionObject deployed, bool result)
        {
            Player p = GameManager.GetPlayer((PlayerId)Owner);
            if (!p.Ability.IsUseable())
                return result;

            if (p.CharacterType == CharacterType.Main)
            {
                // Converts the cursor position to a grid cell by dividing by the grid spacing and
                // truncating; with a spacing of 64 by 64, a cursor at (200, 130) falls in cell (3,
                // 2).
                Point index = new Point((int)(parent.Position.X / SearchGrid._spacingX), (int)(parent.Position.Y / SearchGrid._spacingY));
                GameManager.Search.Explode(index, parent.Position, Owner, true);
                GameManager.GetEffects().Mode = SpriteMode.LargeDot;
                GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork, 150, EffectManager.GoodExplosionColor, parent.Position, 
                    100.0f, 2.0f, 0, MathHelper.TwoPi, 2);
                p.Ability.UseAbility();
                result = true;
            }
            else if (p.CharacterType == CharacterType.Decoy)
            {
                float radius = TextureManager.GetTexRadius(TextureManager.GameTextures.Decoy, false) * radScale;
                // Clearance is rechecked here because Deploy's own recheck covers only the
                // factories.
                if(!CollisionManager._instance.CollisionCheck(radius, parent.Position))
                {
                    deployed = new Decoy(Owner, TextureManager.GameTextures.Decoy, parent.Position, 1f, radius);
                    p.SubmitFactory(deployed);
                    GameManager.GetEffects().Mode = SpriteMode.HorizontalRectangle;
                    GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork, 25, Color.DarkSalmon, parent.Position, 180.0f, .5f, 0.0f, MathHelper.TwoPi, .6f);
                    GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork, 25, Color.OrangeRed, parent.Position, 180.0f, .5f, 0.0f, MathHelper.TwoPi, .6f);
                    p.Ability.UseAbility();
                    SoundManager.PlaySE(SEType.Build, false);
                    // The decoy is also given to the search grid as this owner's decoy, on top of
                    // the registration Deploy does.
                    GameManager.Search.AddDecoy((PlayerId)Owner, deployed);
                }
            }
            else if (p.CharacterType == CharacterType.FireWall)
            {
                float radius = 40;
                int yCnt = 10;
                // Ten walls of radius 40 form a column at the cursor's X. The spacing is the field
                // height minus the top bar, divided by ten with integer division, and the column
                // starts two bar heights below the top. With height 720, bar 40 and Y 0, the
                // spacing is 68 and the walls sit at Y 80, 148 and so on up to 692.
                int fireWallSpacing = (GameManager.GameBounds.Height - TextureManager.UITexture.Bar.Height) / yCnt;
                float topMax = GameManager.GameBounds.Y + TextureManager.UITexture.Bar.Height * 2;
                for (int i = 0; i < yCnt; i++)
                {
                    Vector2 newPos = new Vector2(parent.Position.X, topMax + (fireWallSpacing * i));
                    FireWall newWall = new FireWall(Owner, newPos, 1f, radius);
                    p.SubmitFactory(newWall);
                    if (Owner == 2)
                        CollisionManager._instance.PlayerTwo.Add(newWall);
                    else
                        CollisionManager._instance.PlayerOne.Add(newWall);
                    // The walls go into the owner's collision list and the collision manager but
                    // not the search grid; deployed stays null, so Deploy registers nothing more.
                    CollisionManager.GetInstance().AddColidee(newWall);
                }
                p.Ability.UseAbility();
                SoundManager.PlaySE(SEType.Build, false);
                return true;
            }
            else if (p.CharacterType == CharacterType.Ninja)
            {
                // The tower's clearance radius reuses the decoy texture's radius, as Update does.
                float radius = TextureManager.GetTexRadius(TextureManager.GameTextures.Decoy, false) * radScale;
                if (!CollisionManager._instance.CollisionCheck(radius, parent.Position))
                {
                    deployed = new Tower(Owner, TextureManager.GameTextures.Ninja, parent.Position, 1f, radius);
                    p.SubmitFactory(deployed);
                    GameManager.GetEffects().Mode = SpriteMode.HorizontalRectangle;
                    GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork, 80, Color.CadetBlue, parent.Position, 200.0f, .5f, 0.0f, MathHelper.TwoPi, 1.0f);
                    GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork, 80, Color.OrangeRed, parent.Position, 200.0f, .5f, 0.0f, MathHelper.TwoPi, 1.0f);
                    p.Ability.UseAbility();
                    SoundManager.PlaySE(SEType.Build, false);
                }
            }
            return true;
        }
    }
}
