const { Server } = require('socket.io');
const http = require('http');
const srv = http.createServer();
const io = new Server(srv);
io.of('/room').on('connection', s => {
  console.log('conn', s.handshake.headers.cookie);
  s.onAny((ev, ...args) => {
    console.log('got', ev, args.map(a => Buffer.isBuffer(a) ? 'buf' + a.length : JSON.stringify(a)));
    s.emit('room_info', Buffer.from([1,2,3]));
    s.emit('room_error', {code: 5, message: 'x'});
  });
});
srv.listen(0, '127.0.0.1', () => console.log('listening ' + srv.address().port));
