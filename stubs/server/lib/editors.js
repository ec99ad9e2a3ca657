// The game server's stand-in: the in-house tools' sockets.
//
// admin (the editor scene's MapEditorSocket with StaticDataReciever on it):
//        on connect ConnectionOpen; GetStaticData -> StaticData (the client's {encrypted, data} form,
//        as EventHandler.GetStaticData reads it); SaveMap <MapStatic> (raw) -> kept under its Name in
//        MapsData.Maps, then MapSaved; SaveObject <MapObject> (raw) -> kept in ConfigData.MapObjects.
// colortools (ColorTools.Socket): on connect GetStaticData {StaticData: {Data: ConfigData}} (raw; the
//        tool listens for that name and reads that shape); SavePaint {Name, Hex} (raw) -> the paint's
//        HexColor (a new paint when the name is unknown); DeletePaint {Name} (raw) -> removed.
// The edits are the stand-in's own: kept in its store file (store.editors: maps and map objects by
// name, paints by name with null for a deleted one), laid over data/ at start and after each edit,
// so the next static data any socket gets carries them. data/ itself is never written.
'use strict';
const { copy } = require('./store');

function named(value) {
  return value !== null && typeof value === 'object' && typeof value.Name === 'string' && value.Name !== '';
}

module.exports = function editors(server) {
  const { store, data } = server;
  const edits = store.editors = Object.assign({ maps: {}, mapObjects: {}, paints: {} }, store.editors);

  /** Lays the kept edits over the static data the stand-in serves (left as data/ wrote it while there are none). */
  function apply() {
    if (![edits.maps, edits.mapObjects, edits.paints].some(kept => Object.keys(kept).length > 0)) return;
    const staticData = copy(data.static);
    const config = staticData.ConfigData = staticData.ConfigData || {};
    const mapsData = staticData.MapsData = staticData.MapsData || {};
    const maps = mapsData.Maps = mapsData.Maps || [];
    for (const [name, map] of Object.entries(edits.maps)) {
      const at = maps.findIndex(m => m && m.Name === name);
      if (at >= 0) maps[at] = map;
      else maps.push(map);
    }
    config.MapObjects = Object.assign(config.MapObjects || {}, edits.mapObjects);
    const paints = config.Paints = config.Paints || {};
    for (const [name, paint] of Object.entries(edits.paints)) {
      if (paint === null) delete paints[name];
      else paints[name] = paint;
    }
    data.setStatic(staticData);
  }

  function keep() {
    store.save();
    apply();
  }

  apply();

  // ---- admin: the map, object and unit editors ----
  server.onConnect('admin', ctx => ctx.emit('ConnectionOpen'));

  server.on('admin', 'GetStaticData', ctx => ctx.sendText('StaticData', data.staticText));

  server.on('admin', 'SaveMap', (ctx, value, map) => {
    if (!named(map) || !Array.isArray(map.Cells)) {
      server.log(`[admin] SaveMap refused: no map with a name and cells`);
      return;
    }
    edits.maps[map.Name] = map;
    keep();
    ctx.emit('MapSaved');
  });

  server.on('admin', 'SaveObject', (ctx, value, mapObject) => {
    if (!named(mapObject)) {
      server.log(`[admin] SaveObject refused: no map object with a name`);
      return;
    }
    edits.mapObjects[mapObject.Name] = mapObject;
    keep();
  });

  // ---- colortools: the paint tool ----
  server.onConnect('colortools', ctx => ctx.emit('GetStaticData', { StaticData: { Data: data.static.ConfigData } }));

  server.on('colortools', 'SavePaint', (ctx, value, paint) => {
    if (!named(paint) || typeof paint.Hex !== 'string') {
      server.log(`[colortools] SavePaint refused: no name and hex`);
      return;
    }
    const paints = (data.static.ConfigData || {}).Paints || {};
    edits.paints[paint.Name] = Object.assign({}, paints[paint.Name], { HexColor: paint.Hex });
    keep();
  });

  server.on('colortools', 'DeletePaint', (ctx, value, paint) => {
    if (!named(paint)) return;
    edits.paints[paint.Name] = null;
    keep();
  });
};
