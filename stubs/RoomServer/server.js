// Stand-in for the game's socket.io room server (not rebuilt here). It keeps the rooms of rooms.json
// and the players in them, and answers room_join (room_info to the room, or room_error) and publish
// (sent on to the rest of the room). A player is known by the "sid" session cookie of the handshake.
// The room's game events answer the room with room_info: remove_member_condition clears the
// password, battle_matching finds a match at once (MATCHING, then MATCHIED) and sends the players
// an empty room_move before it disconnects them, multi_quest_execute moves to MATCHIED,
// multi_quest_continue puts the sender's message under its user id in multiQuestContinueMap, and
// party_battle_report and multi_quest_report move to FINISHED with the sent
// partyBattleResultTypeList. No matching rules between rooms, no game rules.
// Payloads are MessagePack encrypted as the game's ServerCryptFacade does (AES-GCM: nonce, cipher
// text, tag): room_join and room_error under the application key of src/Settings/CryptKeys.json,
// the rest under the room's key.
// Usage: node server.js [port]; prints "listening PORT"; stops when its standard input closes.
'use strict';
const fs = require('fs');
const path = require('path');
const http = require('http');
const crypto = require('crypto');
const { Server } = require('socket.io');
const { encode, decode } = require('@msgpack/msgpack');

const data = JSON.parse(fs.readFileSync(path.join(__dirname, 'rooms.json'), 'utf8'));
const keys = JSON.parse(fs.readFileSync(path.join(__dirname, '../../src/Settings/CryptKeys.json'), 'utf8'));
const appKey = Buffer.from(keys.application.key, 'utf8');

const STATE_WAITING = 2;
const STATE_MATCHING = 3;
const STATE_MATCHIED = 4;
const STATE_FINISHED = 5;
const ERROR_BAD_REQUEST = 1;
const ERROR_ROOM_NOT_FOUND = 2;

// roomId -> { name, key, conf, hostId, state, password, members, continueMap, results } while anyone
// is in the room
const rooms = new Map();

function encrypt(key, value) {
  const nonce = crypto.randomBytes(12);
  const cipher = crypto.createCipheriv('aes-' + key.length * 8 + '-gcm', key, nonce);
  const body = Buffer.concat([cipher.update(encode(value)), cipher.final()]);
  return Buffer.concat([nonce, body, cipher.getAuthTag()]);
}

// undefined when the payload was not encrypted under this key
function decrypt(key, buf) {
  try {
    const decipher = crypto.createDecipheriv('aes-' + key.length * 8 + '-gcm', key, buf.subarray(0, 12));
    decipher.setAuthTag(buf.subarray(buf.length - 16));
    return decode(Buffer.concat([decipher.update(buf.subarray(12, buf.length - 16)), decipher.final()]));
  } catch (e) {
    return undefined;
  }
}

function sessionUser(cookieHeader) {
  for (const part of (cookieHeader || '').split(';')) {
    const [name, value] = part.trim().split('=');
    if (name === 'sid' && data.sessions[value]) {
      return data.sessions[value];
    }
  }
  return null;
}

function sendRoomInfo(nsp, room) {
  const info = {
    roomHostUserId: room.hostId,
    roomStateTypeId: room.state,
    playerList: room.members,
    offerTypeId: room.conf.offerTypeId,
    comment: room.conf.comment,
    password: room.password
  };
  if (room.continueMap) {
    info.multiQuestContinueMap = room.continueMap;
  }
  if (room.state === STATE_FINISHED) {
    info.partyBattleResultTypeList = room.results;
  }
  nsp.to(room.name).emit('room_info', encrypt(room.key, info));
}

function serve(socket) {
  const user = sessionUser(socket.handshake.headers.cookie);
  if (!user) {
    socket.disconnect(true);
    return;
  }
  let room = null;
  const roomError = (errorCode, message) => socket.emit('room_error', encrypt(appKey, { errorCode, message }));

  socket.on('room_join', buf => {
    const req = decrypt(appKey, buf);
    if (!req) {
      return roomError(ERROR_BAD_REQUEST, 'bad request');
    }
    const conf = data.rooms.find(r => r.roomId === req.roomId);
    if (!conf) {
      return roomError(ERROR_ROOM_NOT_FOUND, 'room not found');
    }
    if (!rooms.has(conf.roomId)) {
      rooms.set(conf.roomId, { name: 'room' + conf.roomId, key: Buffer.from(conf.roomKey, 'utf8'), conf, hostId: user.userId, state: STATE_WAITING, password: conf.password, members: [] });
    }
    room = rooms.get(conf.roomId);
    let member = room.members.find(m => m.userId === user.userId);
    if (!member) {
      member = { userId: user.userId, name: user.name, jobTypeId: user.jobTypeId, guildName: user.guildName, rating: user.rating };
      room.members.push(member);
    }
    Object.assign(member, { partyId: req.partyId, socketId: socket.id, displayUserPlayer: { deckId: req.deckId } });
    socket.join(room.name);
    sendRoomInfo(socket.nsp, room);
  });

  // The events sent in a room, under its key; a null message is an emit without one.
  const onRoomEvent = (name, handle) => socket.on(name, buf => {
    if (!room) {
      return;
    }
    const msg = decrypt(room.key, buf);
    if (msg === undefined) {
      return roomError(ERROR_BAD_REQUEST, 'bad request');
    }
    handle(msg);
  });

  onRoomEvent('publish', msg => {
    if (!msg) {
      return roomError(ERROR_BAD_REQUEST, 'bad request');
    }
    // The session cookie is for this server, not for the other players.
    delete msg.Cookie;
    socket.to(room.name).emit('publish', encrypt(room.key, msg));
  });
  const setState = state => {
    room.state = state;
    sendRoomInfo(socket.nsp, room);
  };
  const report = msg => {
    room.results = msg && msg.partyBattleResultTypeList;
    setState(STATE_FINISHED);
  };

  onRoomEvent('remove_member_condition', () => {
    room.password = '';
    sendRoomInfo(socket.nsp, room);
  });
  onRoomEvent('battle_matching', () => {
    setState(STATE_MATCHING);
    setState(STATE_MATCHIED);
    // The players move on to their battle and the room closes behind them, announcing no leaves.
    room.members = [];
    socket.nsp.to(room.name).emit('room_move');
    socket.nsp.in(room.name).disconnectSockets(true);
  });
  onRoomEvent('multi_quest_execute', () => setState(STATE_MATCHIED));
  onRoomEvent('multi_quest_continue', msg => {
    room.continueMap = Object.assign(room.continueMap || {}, { [user.userId]: msg });
    sendRoomInfo(socket.nsp, room);
  });
  onRoomEvent('party_battle_report', report);
  onRoomEvent('multi_quest_report', report);

  socket.on('disconnect', () => {
    if (!room) {
      return;
    }
    room.members = room.members.filter(m => m.socketId !== socket.id);
    if (room.members.length === 0) {
      rooms.delete(room.conf.roomId);
      return;
    }
    if (!room.members.some(m => m.userId === room.hostId)) {
      room.hostId = room.members[0].userId;
    }
    sendRoomInfo(socket.nsp, room);
  });
}

const server = http.createServer();
const io = new Server(server);
io.on('connection', serve);
io.of(/^\/.+$/).on('connection', serve);
server.listen(Number(process.argv[2] || 0), '127.0.0.1', () => {
  console.log('listening ' + server.address().port);
});
process.stdin.on('end', () => process.exit(0));
process.stdin.resume();
