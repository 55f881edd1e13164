using System;
using System.Collections.Generic;
using SFML.Graphics;
using SFML.Window;
using SFML.System;
using Ascension.enemy;
using Ascension.items;

namespace Ascension
{
    /// <summary>
    /// The player: sprite, hearts, silver and the two item slots, X for the sword and C for the
    /// item that V switches.
    /// </summary>
    class Player
    {
        private Engine _engine;

        public Sprite _sprite { get; set; }

        public byte _money { get; set; }

        /// <summary>
        /// Hearts, in halves.
        /// </summary>
        public float _hp { get; set; }

        public float _maxHP { get; set; }

        public Item _main { get; set; }

        public Item _seconday { get; set; }

        public IntRect[] _swordFrames { get; set; }

        /// <summary>
        /// Slot 0 holds the potions, 1 the arrows and 2 the keys, each with its count.
        /// </summary>
        public List<KeyValuePair<Item, int>> _inventory { get; set; }

        public int _potions
        {
            get { return _inventory[0].Value; }
            set { _inventory[0] = new KeyValuePair<Item, int>(_inventory[0].Key, value); }
        }

        public int _arrows
        {
            get { return _inventory[1].Value; }
            set { _inventory[1] = new KeyValuePair<Item, int>(_inventory[1].Key, value); }
        }

        // The items V steps through for the C slot.
        private Item[] _items;
        private int _itemIndex;
        private bool _switchHeld;

        private Clock _frameClock, _damageClock;
        private bool _frame;
        private Vector2f _lastPos;

        public Player(Engine engine)
        {
            _engine = engine;
            _frameClock = new Clock();
            _damageClock = new Clock();
            _sprite = new Sprite(_engine._texture, new IntRect(0, 64, 16, 16));
            _sprite.Origin = new Vector2f(8, 8);
            // A new game starts where the stairs up from floor 0 arrive on floor 1.
            _sprite.Position = _engine._manager.getLevel()._ascVec;
            _lastPos = _sprite.Position;
            _maxHP = 3;
            _hp = _maxHP;
            _money = 0;
            _swordFrames = new IntRect[4];
            for (int i = 0; i < 4; i++)
            {
                _swordFrames[i] = new IntRect(16 * i, 128, 16, 16);
            }
            _inventory = new List<KeyValuePair<Item, int>>();
            _inventory.Add(new KeyValuePair<Item, int>(new Potion(_engine), 0));
            _inventory.Add(new KeyValuePair<Item, int>(new item.Bow(_engine), 0));
            _inventory.Add(new KeyValuePair<Item, int>(new Key(_engine), 0));
            _items = new Item[] { new Potion(_engine), new item.Bow(_engine), new item.CoinProjectile(_engine), new Key(_engine) };
            _main = new Sword(_engine);
            _seconday = _items[0];
        }

        public float getPlayerHP() { return _hp; }

        public Item getCurrentItem() { return _main; }

        public void restoreHP(float amount)
        {
            _hp = Math.Min(_hp + amount, _maxHP);
        }

        public void increaseMaxHP()
        {
            _maxHP += 1;
        }

        /// <summary>
        /// Takes the damage and turns red; at 0 HP the run ends, and the engine shows game over.
        /// </summary>
        public void playerHit(float damage)
        {
            _hp -= damage;
            _sprite.Color = Color.Red;
            _damageClock.Restart();
            if (_hp <= 0)
            {
                _hp = 0;
                _engine.run = false;
            }
        }

        /// <summary>
        /// A monster touching the player hits for half a heart, then one second passes before the
        /// next hit counts and the red tint clears.
        /// </summary>
        public void checkcollison(List<Monster> horde)
        {
            if (_damageClock.ElapsedTime.AsMilliseconds() < 1000)
            {
                return;
            }
            _sprite.Color = Color.White;
            for (int i = 0; i < horde.Count; i++)
            {
                if (horde[i]._sprite.GetGlobalBounds().Intersects(_sprite.GetGlobalBounds()))
                {
                    playerHit(0.5f);
                    return;
                }
            }
        }

        public void loop()
        {
            // One press of V moves the C slot to the next item.
            bool switchKey = Keyboard.IsKeyPressed(Keyboard.Key.V);
            if (switchKey && !_switchHeld)
            {
                _itemIndex = (_itemIndex + 1) % _items.Length;
                _seconday = _items[_itemIndex];
            }
            _switchHeld = switchKey;

            // The count beside the C slot is one digit, so it shows 9 for anything more.
            int count = _money;
            if (_seconday is Potion) { count = _potions; }
            else if (_seconday is item.Bow) { count = _arrows; }
            else if (_seconday is Key) { count = _inventory[2].Value; }
            _engine._item2Count.TextureRect = new IntRect(208 + 8 * Math.Min(count, 9), 0, 8, 8);

            // Walking frames by facing (0 down, 1 up, 2 left, 3 right), two per direction.
            if (_sprite.Position != _lastPos && _frameClock.ElapsedTime.AsMilliseconds() >= 200)
            {
                _frame = !_frame;
                _frameClock.Restart();
            }
            _lastPos = _sprite.Position;
            _sprite.TextureRect = new IntRect(32 * _engine._direction + (_frame ? 16 : 0), 64, 16, 16);
        }
    }
}
